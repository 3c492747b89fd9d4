/*
 * Tests worlds and interactive objects during runs started by the Game helpers. Each test walks,
 * drills and presses use, then checks the container contents, the HUD prompt, the lever state and
 * the count of docked containers. World names fix the containers that dock, so tests use named
 * worlds to know which objects they will meet.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The world (its modes and seeded containers), jobs 8 (interactives), 9 (magnet lever) and 10
/// (spawners), through the player's walk, drill and use key in a running game.
/// </summary>
public class InteractionTests
{
	static Container Home { get { return Container.GetStartContainer(); } }

	static string Prompt { get { return Game.Prompt; } }

	static void Use(int frames = 2) { Game.Use(frames); }

	/// <summary>
	/// Lists each content child that is neither a structure nor the player, as "tile:name" in child
	/// order. Two containers seeded alike therefore give equal strings. Tile returns the first
	/// object with a given name, so objects that share a name all report that first tile.
	/// </summary>
	static string Contents(Container c)
	{
		return string.Join(" ", c.content.transform.Cast<Transform>().Where(t => t.GetComponent<Structure>() == null && t.GetComponent<Player>() == null).Select(t => Game.Tile(c, t.name) + ":" + t.name));
	}

	[Fact]
	public void TheWorldsScreenStartsAModeAndANameGivesTheSameContainers()
	{
		Game.Boot();
		Engine.Click(Text.Get("MENUMAIN_START"));
		Engine.Frame();
		string s = Engine.ScreenText();
		// With no promotions yet, the worlds screen offers Arcade and Tutorial but not Journey.
		Assert.Contains("[button] Arcade", s);
		Assert.Contains("[button] Tutorial", s);
		Assert.DoesNotContain("[button] Journey", s);
		Engine.Click("Back");
		Engine.Frame();
		Assert.Equal(MenuState.main, Global.menu.state);

		// Each Start boots fresh, so the docked container depends only on the name. "omega 5" is
		// expected to become OMEGA5, which makes the first two results match, while DELTA9 differs
		// from them.
		string[] seen = new string[3];
		string[] names = { "omega 5", "OMEGA5", "DELTA9" };
		for (int i = 0; i < 3; i++)
		{
			Game.Start(Platform.login, GameMode.arcade, names[i]);
			Game.PullLever();
			seen[i] = Contents(Container.containers.Find(c => c.docked));
			if (i == 0) Assert.Equal("OMEGA5", Global.worldName);
		}
		Assert.Equal(seen[0], seen[1]);
		Assert.NotEqual(seen[0], seen[2]);
		Assert.Contains(":spawner_mutant_normal", seen[0]);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WallsStopTheWalkUntilDrilledAndTheHomeRepairsItsHole()
	{
		Player p = Game.Start();
		Game.WalkTo(30f);
		// The walk stops at the home's right wall, near x 16.2.
		Assert.Equal(16.2f, p.transform.position.x, 1);
		Game.DrillAhead();
		// The drilled hole at tile [11,1] is filled again within 130 frames, so the wall blocks
		// the player once more and has to be drilled a second time.
		Assert.Null(Home.tiles[11, 1]);
		Engine.Frames(130);
		Assert.NotNull(Home.tiles[11, 1]);
		Game.WalkTo(30f);
		Assert.Equal(16.2f, p.transform.position.x, 1);
		Game.DrillAhead();
		Game.WalkTo(30f);
		Assert.Equal(30f, p.transform.position.x, 1);
		// Past the wall, the player belongs to no container.
		Assert.Null(p.containerObject.container);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ObjectsInTheFirstContainerAreUsedWhereTheyStand()
	{
		Player p = Game.Start(Platform.login, GameMode.arcade, "OMEGA5");
		Container c = Game.PullLeverAndEnter();
		Assert.Same(c, p.containerObject.container);
		// In OMEGA5, the first container of a run has danger 1.
		Assert.Equal(1, c.danger);

		Game.WalkTo(c, Game.Tile(c, "box_with_shells"));
		Assert.Equal("Open", Prompt);
		// One frame shows the dropped pickup; three more frames let the player collect it.
		Use(1);
		Assert.Single(Object.FindObjectsOfType(typeof(Pickup)), o => o.name == "ammo_shells");
		Engine.Frames(3);
		Assert.Equal(8, p.AskAmmo(AmmoType.shell));
		Assert.DoesNotContain(c.interactives, i => i.name == "box_with_shells");

		Game.WalkTo(c, Game.Tile(c, "console_main"));
		Assert.Equal("Use", Prompt);
		Use();
		Assert.Equal(MenuState.console_cargo, Global.menu.state);
		Engine.Click(Text.Get("GENERIC_BACK"));
		Engine.Frames(2);
		Assert.Equal(MainState.game, Global.mainState);

		Game.WalkTo(c, Game.Tile(c, "toilet"));
		Assert.Equal("Switch", Prompt);
		Use();
		Transform toilet = c.content.transform.Find("toilet");
		Assert.NotNull(toilet.Find("toilet_lid(Clone)"));
		Use();
		Assert.Null(toilet.Find("toilet_lid(Clone)"));

		// The corpse takes two uses to pay out 5 caps; after that it no longer offers a prompt.
		int caps = p.caps;
		Game.WalkTo(c, Game.Tile(c, "corpse"));
		Assert.Equal("Search", Prompt);
		Assert.Single(Object.FindObjectsOfType(typeof(Transform)), o => o.name == "flies(Clone)");
		Use();
		Use();
		Assert.Equal(caps + 5, p.caps);
		Assert.Null(Prompt);

		GameObject door = c.content.transform.Find("door").gameObject;
		Game.WalkTo(c, Game.Tile(c, "door"));
		Assert.Equal("Open", Prompt);
		// The door still exists 30 frames after use and is gone after 40 more. Unity's == reports
		// a destroyed object as null.
		Use(30);
		Assert.True(door != null);
		Engine.Frames(40);
		Assert.True(door == null);
		Assert.Null(Prompt);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// The lever brings a container at once, then one every 90 seconds of the game's time, which stands
	/// still while the back menu is open.
	/// </summary>
	[Fact]
	public void JourneyOnceUnlockedBringsAContainerAtOnceThenOneAfterAnother_NotWhileTheBackMenuIsOpen()
	{
		// Twenty-two pieces of cargo unlock Journey, which the worlds screen otherwise hides.
		Game.Promote(Platform.login, Game.Range(0, 22));
		Game.NewGame(GameMode.journey, "SECTOR");
		Assert.Equal(GameMode.journey, Global.gameMode);
		MagnetLever lever = Global.ioMagnetLever.GetComponent<MagnetLever>();
		Game.WalkTo(Home, 9);
		Use();
		Assert.Equal(MagnetState.on_disabled, lever.state);
		Assert.Null(Prompt);
		Engine.Frames(2);
		Assert.Equal(1, Container.GetNDockedContainers());
		// The 6000 frames spent in the back menu must not count. From the continue, the second
		// container is still missing after 89 seconds but has docked by 91.
		Engine.PressKey("escape");
		Engine.Frames(60 * 100);
		Engine.Click(Text.Get("GENERIC_CONTINUE"));
		Engine.Frames(60 * 89);
		Assert.Equal(1, Container.GetNDockedContainers());
		Engine.Frames(60 * 2);
		Assert.Equal(2, Container.GetNDockedContainers());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CabinetsHandOverTheirWeaponAndTakeTheOneInHand()
	{
		// In DELTA9, the first container holds weapon cabinets.
		Player p = Game.Start(Platform.login, GameMode.arcade, "DELTA9");
		Container c = Game.PullLeverAndEnter();
		Game.WalkTo(c, Game.Tile(c, "weapon_hailgun"));
		Assert.Contains("[label] E: Take Hailgun", Engine.ScreenText());
		Use();
		Assert.Equal(ResourceObject.weapon_hailgun, p.GetCurrentWeapon().resourceType);
		Assert.Null(Prompt);

		// Taking the nailgun leaves the held hailgun in that cabinet, which then offers it back.
		// The blaster stays as the other weapon.
		Game.WalkTo(c, Game.Tile(c, "weapon_nailgun"));
		Use();
		Assert.Equal(ResourceObject.weapon_nailgun, p.GetCurrentWeapon().resourceType);
		Assert.Equal(ResourceObject.weapon_blaster, p.GetCurrentOtherWeapon().resourceType);
		Assert.Equal("Take Hailgun", Prompt);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ArcadeLeverBringsAWaveThatFloatsAwayThenWaits_ALaterContainerHidesASuddenSpawn()
	{
		Game.Start(Platform.login, GameMode.arcade, "SECTOR");
		MagnetLever lever = Global.ioMagnetLever.GetComponent<MagnetLever>();
		Game.WalkTo(Home, 9);
		// Wave 1 waits 240 frames and wave 2 waits 300, and each wave docks as many containers as
		// its number. Turning the magnet off sends them away until only the home remains.
		for (int wave = 1; wave <= 2; wave++) {
			Use();
			Assert.Equal(MagnetState.on_disabled, lever.state);
			Assert.True(Global.ioNavigator.disabled);
			Assert.Null(Prompt);
			Engine.Frames(60 * (3 + wave));
			Assert.Equal(wave, Container.GetNDockedContainers());
			Assert.Equal(ArcadeState.exploring, Global.arcadeState);
			Assert.Equal(MagnetState.on, lever.state);
			Assert.Equal("Deactivate magnet", Prompt);
			Use();
			Assert.Equal(MagnetState.off_disabled, lever.state);
			Assert.Equal(0, Container.GetNDockedContainers());
			Engine.Frames(200);
			Assert.Equal(ArcadeState.wait_start, Global.arcadeState);
			Assert.Single(Container.containers);
			Assert.False(Global.ioNavigator.disabled);
			Assert.Equal(MagnetState.off, lever.state);
			Assert.Equal("Activate magnet", Prompt);
		}

		// The third wave's first container is the fourth of the run: a spawn trigger wakes its
		// sleeping spawners once.
		Container c = Game.PullLeverAndEnter();
		// One container from wave 1 and two from wave 2 come before this one, so it is the fourth
		// of the run and has danger 4.
		Assert.Equal(4, c.danger);
		Interactive[] asleep = c.content.GetComponentsInChildren<Spawner>().Select(s => s.GetComponent<Interactive>()).ToArray();
		Assert.Equal(3, asleep.Length);
		// A minute without the trigger leaves all three spawners asleep and no enemies present.
		Engine.Frames(60);
		Assert.All(asleep, i => Assert.True(i.disabled));
		Assert.Empty(c.content.GetComponentsInChildren<Enemy>());
		// Walking onto the trigger removes it from the interactives; 130 frames later every
		// spawner is awake.
		Game.WalkTo(c, Game.Tile(c, "spawn_trigger"));
		Assert.DoesNotContain(c.interactives, i => i.name == "spawn_trigger");
		Engine.Frames(130);
		Assert.All(asleep, i => Assert.False(i.disabled));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ASpawnerSpawnsItsGroupsAndIsDestroyedForScore()
	{
		// The lever is pulled but the container is not entered, so the spawner works for 1200
		// frames while the player stays home.
		Player p = Game.Start(Platform.login, GameMode.arcade, "OMEGA5");
		Game.PullLever();
		Container c = Container.containers.Find(o => o.docked);
		Spawner s = c.content.GetComponentInChildren<Spawner>();
		Engine.Frames(60 * 20);
		Assert.Equal(s.spawnAmount, c.content.GetComponentsInChildren<Enemy>().Length);
		Assert.Equal(ResourceObject.mutant_normal, c.content.GetComponentInChildren<Enemy>().resourceObject);

		Game.Enter(c);
		Game.WalkTo(c, Game.Tile(c, "spawner_mutant_normal"));
		Assert.Equal("Destroy", Prompt);
		Use();
		// Destroyed Unity objects compare equal to null.
		Assert.True(s == null);
		Assert.Equal(Utils.SpawnersToScore(1), p.score);
		Assert.Equal(1, p.destroyedSpawners);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// The home's checklist leads to the lever and the first container, whose step "Destroy the
	/// spawners" is done with the last of its two spawners, not the first.
	/// </summary>
	[Fact]
	public void TheTutorialsHomeLeadsThroughItsChecklistToTheFirstContainer_WhoseSpawnersStepWaitsForTheLast()
	{
		// Each step of the tutorial checklist is reached by walking to a home tile and reading the
		// label shown.
		Player p = Game.Start(Platform.login, GameMode.tutorial);
		Assert.Contains("[label]  Leave the bedroom", Engine.ScreenText());
		Assert.True(Global.ioMagnetLever.disabled);
		Game.WalkTo(Home, 6);
		Assert.Contains("[label]  Go down to the lower deck", Engine.ScreenText());
		Game.WalkTo(Home, 12);
		Use();
		Engine.Click(Text.Get("GENERIC_BACK"));
		Engine.Frames(2);
		Assert.Equal(ChecklistType.shoot, Hud.checklist.type);
		Game.WalkTo(Home, 13);
		Use();
		Assert.Equal(ResourceObject.weapon_nailgun, p.GetCurrentWeapon().resourceType);
		Game.AimAt(Home.content.transform.Find("box_with_nails").position + new Vector3(0f, 0.5f, 0f));
		// Twenty separate clicks of mouse 0 fire the nailgun at a point just above the box until
		// it breaks.
		for (int i = 0; i < 20; i++) { Engine.HoldKey("mouse 0"); Engine.Frame(); Engine.ReleaseKey("mouse 0"); Engine.Frame(); }
		Assert.Null(Home.content.transform.Find("box_with_nails"));
		Game.WalkTo(Home, 14);
		Assert.Contains("[label] +30 nails", Engine.ScreenText());
		Assert.True(Global.ioMagnetLever.disabled);

		Game.WalkTo(Home, 9.3f);
		Game.AimAt(Home.content.transform.Find("box_empties").position);
		// Four clicks of mouse 1 on the empties box move the checklist on to the first container
		// and enable the lever.
		for (int i = 0; i < 4; i++) { Engine.HoldKey("mouse 1"); Engine.Frame(); Engine.ReleaseKey("mouse 1"); Engine.Frame(); }
		Assert.Equal(ChecklistType.container1, Hud.checklist.type);
		Game.PullLever();
		Assert.Equal(1, Container.GetNDockedContainers());

		Container c = Game.Enter(Container.containers.Find(o => o.docked));
		Spawner[] spawners = c.content.GetComponentsInChildren<Spawner>();
		Assert.Equal(2, spawners.Length);
		// The label is checked before each use, so it must still read "Destroy the spawners" just
		// before the second spawner goes.
		foreach (Spawner s in spawners)
		{
			Game.WalkTo(c, c.transform.InverseTransformPoint(s.transform.position).x / c.tileWidth);
			Assert.Contains("[label]  Destroy the spawners", Engine.ScreenText());
			Use();
		}
		Assert.Contains("[label]  Go back home", Engine.ScreenText());
		Assert.Empty(Engine.errors);
	}
}
