using System.Collections.Generic;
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
		Assert.Equal(1f, Difficulty.LerpDangers(0, 1, 2, 3, 4));
		Assert.Equal(1.5f, Difficulty.LerpDangers(5, 1, 2, 3, 4), 3);
		Assert.Equal(4f, Difficulty.LerpDangers(30, 1, 2, 3, 4));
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

	[Fact]
	public void AdjustEnemySpeedsUpOnlyFromHardDanger()
	{
		Game.Boot();
		Enemy e = new GameObject("mutant").AddComponent<Enemy>();
		e.resourceObject = ResourceObject.mutant_normal;
		float speed = e.moveSpeedRun, repeat = e.meleeRepeat, damage = e.meleeDamage;
		Difficulty.AdjustEnemy(8, e);
		Assert.Equal(speed, e.moveSpeedRun);
		Difficulty.AdjustEnemy(24, e);
		Assert.Equal(speed * 1.7f, e.moveSpeedRun, 3);
		Assert.Equal(repeat / 1.7f, e.meleeRepeat, 3);
		e.resourceObject = ResourceObject.mutant_small;
		Difficulty.AdjustEnemy(24, e);
		Assert.Equal(damage * 2, e.meleeDamage, 3);
	}

	[Fact]
	public void SeededSequencesReplayAndModesAreChecked()
	{
		Game.Boot();
		Rnd.SetBaseSeed("ALPHA");
		Rnd.SetSeeded(3);
		float a = Rnd.sValue;
		int b = Rnd.SRange(0, 100);
		Rnd.SetUnseeded();
		Rnd.SetSeeded(3);
		Assert.Equal(a, Rnd.sValue);
		Assert.Equal(b, Rnd.SRange(0, 100));
		Assert.Empty(Engine.errors);
		float ignored = Rnd.value;
		Assert.Contains(Engine.errors, e => e.Contains("[ASSERT]"));
		Rnd.SetUnseeded();
		Rnd.SetBaseSeed("BETA");
		Rnd.SetSeeded(3);
		Assert.NotEqual(a, Rnd.sValue);
		Rnd.SetUnseeded();
	}

	[Fact]
	public void UtilitiesFilterAndSplit()
	{
		Game.Boot();
		Assert.Equal("ab.c@d.e", Utils.FilterEmail("A b.C@D.e<>"));
		Assert.Equal("SECTOR-9!", Utils.FilterSectorName("sector -9!#"));
		Assert.Equal(Text.Get("HUD_2ND"), Utils.Nth(2));
		Assert.Contains("7", Utils.Nth(7));
		Assert.Equal(11, Utils.HexToInt('b'));
		float[] split = Utils.SplitRndValue(0.1f, 3);
		Assert.Equal(0.3f, split[0], 3);
		Assert.Equal(0.9f, split[1], 3);
		Assert.Equal(split, Utils.SplitRndValue(0.1f, 3));
	}

	[Fact]
	public void ColoursBoundsLayersAndPairs()
	{
		Game.Boot();
		Color c = new Color(0.2f, 0.6f, 0.4f, 1f);
		Color back = new HSBColor(c).ToColor();
		Assert.Equal(c.r, back.r, 3);
		Assert.Equal(c.g, back.g, 3);
		Assert.Equal(c.b, back.b, 3);

		Bounds2 b = new Bounds2(Vector2.zero);
		b.Encapsulate(new Vector2(4, 2));
		Assert.Equal(new Vector2(2, 1), b.center);
		Assert.True(b.Contains(new Vector2(3, 1)));
		Assert.False(b.Contains(new Vector2(5, 1)));

		Assert.Equal(768, Layer.Mask(LC.platform, LC.hull));
		Assert.True(Layer.IsOneOf(9, LC.platform, LC.hull));

		List<ObjectIntPair> pairs = new List<ObjectIntPair> { new ObjectIntPair("a", 3), new ObjectIntPair("b", 0), new ObjectIntPair("c", 1) };
		pairs.Sort(new ObjectIntPairComparer(true));
		Assert.Equal("a", pairs[0].ob);
		for (int i = 0; i < 20; i++) Assert.NotEqual("b", ObjectIntPair.Pick(pairs, false));
		Assert.Null(ObjectIntPair.Pick(new List<ObjectIntPair>(), false));
		List<IntStringPair> names = new List<IntStringPair> { new IntStringPair(2, "x"), new IntStringPair(1, "y") };
		names.Sort(new IntStringPairComparer());
		Assert.Equal("y", names[0].str);
	}
}
