using UnityEngine;
using Xunit;

/// <summary>
/// Job 11 (difficulty rules) and job 22 (seeded randomness and the utilities).
/// </summary>
public class RulesTests
{
	[Fact]
	public void DangerTiersBlendAndDecideSpawns()
	{
		Game.Boot();
		Assert.Equal(1.5f, Difficulty.LerpDangers(5, 1, 2, 3, 4), 3);
		Assert.Equal(0f, Difficulty.GetSuddenSpawnChance(3));
		Assert.Equal(0.4f, Difficulty.GetSuddenSpawnChance(4));
		Rnd.SetSeeded(1);
		Assert.False(Difficulty.AllowEnemiesWithSuddenSpawn(10));
		Assert.True(Difficulty.AllowEnemiesWithSuddenSpawn(30));
		ResourceObject mutant = ResourceObject.none;
		int nSpawners = 0, nEach = 0;
		Difficulty.DetermineSuddenSpawn(2, ref mutant, ref nSpawners, ref nEach);
		Assert.Contains(mutant, new[] { ResourceObject.spawner_mutant_normal, ResourceObject.spawner_mutant_small });
		Assert.Equal(ResourceObject.spawner_mutant_normal_rnd, Difficulty.GetNormalEnemyResource(0));
		Assert.Equal(ResourceObject.spawner_mutant_small_rnd, Difficulty.GetCrowdEnemyResource(0));
		Rnd.SetUnseeded();
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// The fourth arcade wave brings containers 7 to 10: the mutants of 7 run as spawned, those of
	/// 9 and 10 (beyond danger 8) run faster, or a small one strikes harder; fast ones and tanks stay.
	/// </summary>
	[Fact]
	public void MutantsAreTunedForTheirContainersDangerOnlyFromHardDanger()
	{
		Game.Start(Platform.login, GameMode.arcade, "SECTOR");
		Game.WalkTo(Container.GetStartContainer(), 9);
		for (int wave = 1; wave <= 4; wave++)
		{
			Game.Use(60 * (3 + wave));
			if (wave < 4) Game.Use(200);
		}
		Engine.Frames(60 * 15);
		int nTuned = 0;
		foreach (Container c in Container.containers.FindAll(c => c.docked))
		{
			foreach (Enemy e in c.content.GetComponentsInChildren<Enemy>())
			{
				bool tuned = e.moveSpeedRun > 4f || e.meleeDamage > 10f;
				bool tunedKind = e.resourceObject != ResourceObject.mutant_fast && e.resourceObject != ResourceObject.mutant_tank;
				Assert.Equal(c.danger > 8 && tunedKind, tuned);
				if (tuned) nTuned++;
			}
		}
		Assert.True(nTuned > 0);
		Assert.Contains(Container.containers, c => c.danger == 7 && c.content.GetComponentsInChildren<Enemy>().Length > 0);
	}

	[Fact]
	public void AnUnseededValueInSeededModeIsReported()
	{
		Game.Boot();
		Rnd.SetSeeded(3);
		float ignored = Rnd.value;
		Assert.Contains(Engine.errors, e => e.Contains("[ASSERT]"));
		Rnd.SetUnseeded();
	}
}
