using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How a container was made: its theme, and the chance per content type that a sector keeps
/// that kind of content.
/// </summary>
public class Creation {
	public static Dictionary<ContentType, float> dictSectorChances = new Dictionary<ContentType, float>() {
		{ ContentType.none, 0f },
		{ ContentType.enemy_spawner_normal, 1f },
		{ ContentType.enemy_spawner_crowd, 0.6f },
		{ ContentType.enemy_spawner_heavy, 0.4f },
		{ ContentType.crate, 0.8f },
		{ ContentType.explosive, 0.3f },
		{ ContentType.cargo, 0.5f },
		{ ContentType.weapon, 0.3f },
		{ ContentType.flamethrower, 0.2f },
		{ ContentType.lunch, 0.3f },
		{ ContentType.snack, 0.5f },
		{ ContentType.console_main, 1f },
		{ ContentType.console_upgrades, 0.5f },
		{ ContentType.ammo, 0.6f },
		{ ContentType.gravityswitch, 0.2f },
		{ ContentType.unlocker, 0.3f },
	};

	/// <summary>
	/// Level objects that no content type covers, with the chance that a container holds one.
	/// </summary>
	public static Dictionary<ResourceObject, float> dictLevelObjectChances = new Dictionary<ResourceObject, float>() {
		{ ResourceObject.corpse, 0.4f },
		{ ResourceObject.door, 0.3f },
		{ ResourceObject.toilet, 0.2f },
		{ ResourceObject.sector_pass, 0.1f },
		{ ResourceObject.cap, 0.5f },
		{ ResourceObject.acid, 0.2f },
	};

	static ResourceObject[] crates = {
		ResourceObject.box_with_cargo, ResourceObject.box_with_caps, ResourceObject.box_with_bullets, ResourceObject.box_with_nails,
		ResourceObject.box_with_shells, ResourceObject.box_with_mines, ResourceObject.box_with_postcard, ResourceObject.box_with_lunch,
		ResourceObject.box_with_snack, ResourceObject.box_empties
	};

	/// <summary>
	/// The tutorial's containers hold what its checklist asks for there.
	/// </summary>
	static ResourceObject[][] tutorialContent = {
		new ResourceObject[] { ResourceObject.spawner_mutant_small, ResourceObject.spawner_mutant_small },
		new ResourceObject[] { ResourceObject.weapon_hailgun, ResourceObject.box_with_shells, ResourceObject.box_with_bullets },
		new ResourceObject[] { ResourceObject.spawner_mutant_normal, ResourceObject.spawner_mutant_small },
	};

	public Theme theme = new Theme();

	Container container;
	List<int> freeTiles;

	/// <summary>
	/// Fills a container as it docks, drawn from the world's seed with its number in the run, which
	/// is also its danger: its theme, a sudden spawn (a spawn trigger waking sleeping spawners) where
	/// the danger allows one, each content type kept with its sector chance, and the level objects.
	/// </summary>
	public void Fill(Container c, int number) {
		container = c;
		c.danger = number;
		freeTiles = new List<int>();
		for (int x = 1; x < c.width - 1; x++) freeTiles.Add(x);
		Rnd.SetSeeded(number);
		theme.music = Sound("Music/container", 2);
		theme.music.music = true;
		AmbientSound a = new AmbientSound();
		a.sfx = Sound("Sounds/ambient", 1);
		a.delay_from = 2f;
		a.delay_to = 6f;
		theme.ambientSounds = new AmbientSound[] { a };
		c.musicValue = Rnd.sValue;

		if (Global.gameMode == GameMode.tutorial) {
			foreach (ResourceObject ro in tutorialContent[Mathf.Min(number, tutorialContent.Length) - 1]) Place(ro);
			Rnd.SetUnseeded();
			return;
		}

		bool enemies = true;
		if (Rnd.sValue < Difficulty.GetSuddenSpawnChance(number)) {
			ResourceObject mutant = ResourceObject.none;
			int nSpawners = 0, nEach = 0;
			Difficulty.DetermineSuddenSpawn(number, ref mutant, ref nSpawners, ref nEach);
			enemies = Difficulty.AllowEnemiesWithSuddenSpawn(number);
			Place(ResourceObject.spawn_trigger);
			for (int i = 0; i < nSpawners; i++) {
				GameObject go = Place(mutant);
				if (go == null) continue;
				Spawner s = go.GetComponent<Spawner>();
				s.spawnAmount = nEach;
				s.firstSpawnGroupDelay = 0f;
				s.ShutDown(float.MaxValue);
			}
		}
		foreach (KeyValuePair<ContentType, float> kv in dictSectorChances) {
			// The three enemy spawner types come first, after none.
			if (kv.Key == ContentType.none || (kv.Key <= ContentType.enemy_spawner_heavy && !enemies) || Rnd.sValue >= kv.Value) continue;
			int n = Rnd.sValue < Difficulty.GetChance(number, 0.1f, 0.3f, 0.5f) ? 2 : 1;
			for (int i = 0; i < n; i++) Place(GetResource(kv.Key, number));
		}
		foreach (KeyValuePair<ResourceObject, float> kv in dictLevelObjectChances) {
			if (Rnd.sValue < kv.Value) Place(kv.Key);
		}
		Rnd.SetUnseeded();
	}

	static ResourceObject GetResource(ContentType t, float danger) {
		switch (t) {
		case ContentType.enemy_spawner_normal: return Difficulty.GetNormalEnemyResource(danger);
		case ContentType.enemy_spawner_crowd: return Difficulty.GetCrowdEnemyResource(danger);
		case ContentType.enemy_spawner_heavy: return Difficulty.GetHeavyEnemyResource(danger);
		case ContentType.crate: return crates[Rnd.SRange(0, crates.Length)];
		case ContentType.explosive: return ResourceObject.box_exploding;
		case ContentType.cargo: return ResourceObject.cargo_random;
		case ContentType.weapon: return ResourceObject.weapon_random;
		case ContentType.flamethrower: return ResourceObject.flamethrower_right + Rnd.SRange(0, 3);
		case ContentType.ammo: return ResourceObject.ammo_random;
		}
		// lunch, snack, the consoles, gravityswitch and unlocker share their ResourceObject's name.
		return (ResourceObject)System.Enum.Parse(typeof(ResourceObject), t.ToString());
	}

	/// <summary>
	/// Spawns ro at a free tile of the floor row; null when none is found. A spawner is set going
	/// for the container's danger and spawns into the container's content, a crate with cargo is
	/// given its piece, and the sector pass makes its container a sector pass container.
	/// </summary>
	GameObject Place(ResourceObject ro) {
		for (int i = 0; i < 10 && freeTiles.Count > 0; i++) {
			Vector3 local = container.transform.InverseTransformPoint(Rnd.SContainerPos(container));
			int x = Mathf.FloorToInt(local.x / container.tileWidth);
			if (!freeTiles.Remove(x)) continue;
			GameObject go = Resource.Spawn(container, x, 1, ro, true);
			if (go == null) return null;
			Spawner s = go.GetComponent<Spawner>();
			if (s != null) {
				s.Randomize(container.danger, Mathf.RoundToInt(2f * Difficulty.GetAmountFactor(container.danger, 0.5f, 2f)));
				s.spawnIn = container.content.transform;
			}
			if (ro == ResourceObject.box_with_cargo) go.GetComponent<Box>().collectible = Cargo.available[Rnd.SRange(0, Cargo.available.Count)];
			if (ro == ResourceObject.sector_pass) container.type = ContainerType.sector_pass;
			return go;
		}
		return null;
	}

	static SFX Sound(string path, int n) {
		SFX sfx = new SFX();
		sfx.audioClips = new AudioClip[n];
		for (int i = 0; i < n; i++) sfx.audioClips[i] = Resources.Load(path + (i + 1)) as AudioClip;
		return sfx;
	}
}
