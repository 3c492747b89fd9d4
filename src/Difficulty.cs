/*
 * Turns one float danger level into gameplay tuning: spawn chances, enemy type picks, spawner
 * timing and enemy stat boosts. LerpDangers is the core. It interpolates linearly between four
 * anchor values at fixed danger thresholds. Most other methods pass their own anchor values
 * through it and often compare the result with a draw from Rnd. Sudden-spawn setup lets AddPoss
 * filter candidate spawners by Creation.dictSectorChances and then picks one. No state is kept
 * between calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class Difficulty
{
	/// <summary>
	/// Below 2 it returns f_easy, and from 24 up it returns f_deadly. In between it blends the two
	/// neighbouring anchors. The division is float because danger is float. For example, danger 5
	/// gives (5-2)/(8-2)=0.5, halfway between f_easy and f_normal.
	/// </summary>
	public static float LerpDangers(float danger, float f_easy, float f_normal, float f_hard, float f_deadly)
	{
		int d0 = 2;
		int d1 = 8;
		int d2 = 15;
		int d3 = 24;
		if (danger < d0) {
			return f_easy;
		} else if (danger < d1)	{
			return Mathf.Lerp(f_easy, f_normal, (danger - d0) / (d1 - d0));
		} else if (danger < d2) {
			return Mathf.Lerp(f_normal, f_hard, (danger - d1) / (d2 - d1));
		} else if (danger < d3) {
			return Mathf.Lerp(f_hard, f_deadly, (danger - d2) / (d3 - d2));
		} else {
			return f_deadly;
		}
	}

	/////////////////////////////////////////// SPAWNER SERIES

	public static float GetSuddenSpawnChance(float danger)
	{
		// There is no sudden spawn below danger 4, and a fixed 0.4 from 4 up.
		if (danger < 4) {
			return 0;
		}
		return 0.4f;
	}

	public static bool AllowEnemiesWithSuddenSpawn(float danger)
	{
		// The chance stays 0 up to danger 15 and climbs to 1 at 24. Danger 19.5 gives 0.5.
		float chance = LerpDangers(danger, 0, 0, 0, 1);
		return Rnd.sValue < chance;
	}

	/// <summary>
	/// Maps the spawner to a sector content category, using the normal category unless the switch
	/// overrides it. The candidate is kept only if a random draw falls below that category's chance
	/// in Creation.dictSectorChances.
	/// </summary>
	static void AddPoss(List<ResourceIntInt> poss, ResourceObject r, int n_spawners, int n_each)
	{
		ContentType ss = ContentType.enemy_spawner_normal;
		switch (r) {
			case ResourceObject.spawner_mutant_small:
			case ResourceObject.spawner_mutant_fast:
				ss = ContentType.enemy_spawner_crowd;
				break;
			case ResourceObject.spawner_mutant_big:
			case ResourceObject.spawner_mutant_tank:
				ss = ContentType.enemy_spawner_heavy;
				break;
			case ResourceObject.spawner_mutant_normal:
			case ResourceObject.spawner_mutant_improved:
			case ResourceObject.spawner_mutant_explosive:
				break;
		}

		if (Rnd.sValue < Creation.dictSectorChances[ss]) {
			poss.Add(new ResourceIntInt(r, n_spawners, n_each));
		} else {
			return;
		}
	}

	public static void DetermineSuddenSpawn(float danger, ref ResourceObject mutant, ref int n_spawners, ref int n_each)
	{
		List<ResourceIntInt> poss = new List<ResourceIntInt>();
		// Every pass rolls each tier candidate again, for up to 5 passes, and stops as soon as one
		// survives.
		for (int i=0; poss.Count==0 && i<5; i++) {
			if (danger < 4) {
				AddPoss(poss, ResourceObject.spawner_mutant_normal, 2, 1);
				AddPoss(poss, ResourceObject.spawner_mutant_small, 3, 1);
			} else if (danger < 6) {
				AddPoss(poss, ResourceObject.spawner_mutant_normal, 3, 1);
				AddPoss(poss, ResourceObject.spawner_mutant_small, 3, 2);
			} else if (danger < 8) {
				AddPoss(poss, ResourceObject.spawner_mutant_normal, 2, 2);
				AddPoss(poss, ResourceObject.spawner_mutant_small, 4, 2);
				AddPoss(poss, ResourceObject.spawner_mutant_big, 1, 1);
			} else if (danger < 11) {
				AddPoss(poss, ResourceObject.spawner_mutant_normal, 3, 2);
				AddPoss(poss, ResourceObject.spawner_mutant_small, 5, 2);
				AddPoss(poss, ResourceObject.spawner_mutant_big, 2, 1);
			} else if (danger < 15) {
				AddPoss(poss, ResourceObject.spawner_mutant_normal, 3, 3);
				AddPoss(poss, ResourceObject.spawner_mutant_small, 8, 2);
				AddPoss(poss, ResourceObject.spawner_mutant_big, 3, 1);
				AddPoss(poss, ResourceObject.spawner_mutant_improved, 4, 1);
				AddPoss(poss, ResourceObject.spawner_mutant_fast, 3, 2);
				AddPoss(poss, ResourceObject.spawner_mutant_explosive, 2, 1);
			} else if (danger < 20) {
				AddPoss(poss, ResourceObject.spawner_mutant_normal, 4, 3);
				AddPoss(poss, ResourceObject.spawner_mutant_big, 4, 1);
				AddPoss(poss, ResourceObject.spawner_mutant_improved, 3, 2);
				AddPoss(poss, ResourceObject.spawner_mutant_fast, 4, 2);
				AddPoss(poss, ResourceObject.spawner_mutant_explosive, 3, 1);
				AddPoss(poss, ResourceObject.spawner_mutant_tank, 1, 1);
			} else if (danger < 25) {
				AddPoss(poss, ResourceObject.spawner_mutant_big, 3, 2);
				AddPoss(poss, ResourceObject.spawner_mutant_improved, 3, 3);
				AddPoss(poss, ResourceObject.spawner_mutant_fast, 5, 2);
				AddPoss(poss, ResourceObject.spawner_mutant_explosive, 4, 1);
				AddPoss(poss, ResourceObject.spawner_mutant_tank, 1, 1);
			} else if (danger < 30) {
				AddPoss(poss, ResourceObject.spawner_mutant_big, 4, 2);
				AddPoss(poss, ResourceObject.spawner_mutant_improved, 4, 3);
				AddPoss(poss, ResourceObject.spawner_mutant_fast, 5, 3);
				AddPoss(poss, ResourceObject.spawner_mutant_explosive, 6, 1);
				AddPoss(poss, ResourceObject.spawner_mutant_tank, 1, 1);
			} else {
				AddPoss(poss, ResourceObject.spawner_mutant_big, 4, 3);
				AddPoss(poss, ResourceObject.spawner_mutant_improved, 5, 3);
				AddPoss(poss, ResourceObject.spawner_mutant_fast, 5, 4);
				AddPoss(poss, ResourceObject.spawner_mutant_explosive, 8, 1);
				AddPoss(poss, ResourceObject.spawner_mutant_tank, 2, 1);
			}
		}

		// Picks a surviving candidate by random index and copies its resource, spawner count (i1)
		// and per-spawner count (i2) out.
		var r = poss[Rnd.SRange(0, poss.Count)];
		mutant = r.res;
		n_spawners = r.i1;
		n_each = r.i2;
	}

	/////////////////////////////////////////// ENEMIES SERIES

	public static float GetChance(float danger, float chance_start, float chance_normal, float chance_deadly)
	{
		// The normal value is held flat from danger 8 to 15.
		return LerpDangers(danger, 
			chance_start, chance_normal, chance_normal, chance_deadly);
	}

	public static float GetAmountFactor(float danger, float n_factor_start, float n_factor_deadly)
	{
		// The factor is exactly 1 from danger 8 to 15.
		return LerpDangers(danger, 
			n_factor_start, 1, 1, n_factor_deadly);
	}

	public static ResourceObject GetNormalEnemyResource(float danger)
	{
		// These are weights, not probabilities. The draw is scaled by their sum and tested against
		// explosive first, then improved. At danger 8 this gives 20% explosive, 20% improved and
		// 60% normal. At danger 2 or below the result is always normal.
		float p1 = LerpDangers(danger, 1, 0.6f, 0.3f, 0.2f);
		float p2 = LerpDangers(danger, 0, 0.2f, 0.45f, 0.5f);
		float p3 = LerpDangers(danger, 0, 0.2f, 0.25f, 0.3f);
		float chance = Rnd.sValue * (p1 + p2 + p3);
		if (chance < p3) {
			return ResourceObject.spawner_mutant_explosive_rnd;
		} else if (chance - p3 < p2) {
			return ResourceObject.spawner_mutant_improved_rnd;
		} else {
			return ResourceObject.spawner_mutant_normal_rnd;
		}
	}

	public static ResourceObject GetCrowdEnemyResource(float danger)
	{
		float p1 = LerpDangers(danger, 1, 0.6f, 0.2f, 0.15f);
		float p2 = LerpDangers(danger, 0, 0.4f, 0.8f, 0.85f);
		// At danger 8 the weights are 0.6 and 0.4, so 40% fast and 60% small.
		float chance = Rnd.sValue * (p1 + p2);
		if (chance < p2) {
			return ResourceObject.spawner_mutant_fast_rnd;
		} else {
			return ResourceObject.spawner_mutant_small_rnd;
		}
	}

	public static ResourceObject GetHeavyEnemyResource(float danger)
	{
		float p1 = LerpDangers(danger, 1, 0.9f, 0.7f, 0.5f);
		float p2 = LerpDangers(danger, 0, 0.1f, 0.3f, 0.5f);
		// From danger 24 up, tank and big are equally likely.
		float chance = Rnd.sValue * (p1 + p2);
		if (chance < p2) {
			return ResourceObject.spawner_mutant_tank_rnd;
		} else {
			return ResourceObject.spawner_mutant_big_rnd;
		}
	}

	public static bool EnemyShouldntStumble(float danger)
	{
		// p is 1 at danger 2 or below and falls to 0 at 8, so the result is true with probability
		// of about 1-p. Danger 5 gives 0.5. This uses Rnd.value rather than Rnd.sValue.
		float p = LerpDangers(danger, 1, 0, 0, 0);
		return Rnd.value > p;
	}

	public static void GetSpawnerProps(float danger, out float amount_fact, out float first_spawn_delay, out float spawn_delay)
	{
		// The first delay is random up to a cap that shrinks from 10 to 4.
		first_spawn_delay = Rnd.SRange(0, LerpDangers(danger, 10, 6, 4, 4));
		amount_fact = LerpDangers(danger, 1, 2, 3, 5);
		// Both the amount and the delay get ±20% jitter after interpolation.
		amount_fact *= Rnd.SRange(0.8f, 1.2f);
		spawn_delay = LerpDangers(danger, 18, 14, 6, 2);
		spawn_delay *= Rnd.SRange(0.8f, 1.2f);
	}

	public static void AdjustEnemy(float danger, Enemy e)
	{
		// The factor is 0 until danger 8, 0.5 at 15 and 1 at 24. A factor of zero leaves the enemy
		// untouched.
		float factor = LerpDangers(danger, 0.0f, 0.0f, 0.5f, 1.0f);
		if (factor <= 0) {
			return;
		}

		switch (e.resourceObject) 
		{
			case ResourceObject.mutant_normal:
			case ResourceObject.mutant_improved:
			case ResourceObject.mutant_explosive:
			case ResourceObject.mutant_big:
				// At factor 1, run speed is multiplied by 1.7 and meleeRepeat is divided by 1.7.
				// Resources not listed are unchanged.
				e.moveSpeedRun *= 1.0f + 0.7f * factor;
				e.meleeRepeat /= 1.0f + 0.7f * factor;
				break;
			case ResourceObject.mutant_small:
				// At factor 1, small mutants deal double melee damage.
				e.meleeDamage *= 1.0f + 1 * factor;
				break;
		}
	}
}
