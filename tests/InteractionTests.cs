using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 8 (interactives), 9 (magnet lever), 10 (spawners) and 19 (cargo hold), through the player's
/// touch and use key in a running game.
/// </summary>
public class InteractionTests
{
	static Player Start(GameMode mode = GameMode.arcade, string world = "")
	{
		return Game.Start(Platform.login, mode, world);
	}

	static Container Home { get { return Container.GetStartContainer(); } }

	/// <summary>
	/// Spawns a level object dx beside the player, as a level would.
	/// </summary>
	static GameObject Beside(ResourceObject ro, float dx = 0.5f)
	{
		GameObject go = Resource.Spawn(Home, Global.player.transform.position + new Vector3(dx, 0f, 0f), ro, false, false);
		Engine.Frames(2);
		return go;
	}

	/// <summary>
	/// An object a scene holds: its components and an interactive with a prompt, beside the player.
	/// </summary>
	static GameObject SceneObject<T>() where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.position = Global.player.transform.position + new Vector3(0.5f, 0f, 0f);
		go.AddComponent<ContainerObject>().InitContainer(Home);
		go.AddComponent<Interactive>().message = "IO_SWITCH";
		go.AddComponent<T>();
		return go;
	}

	static void Use(int frames = 2)
	{
		Engine.PressKey("e");
		Engine.Frames(frames);
	}

	static string Prompt { get { return Global.hud.contextAction != null ? Global.hud.contextAction.message : null; } }

	[Fact]
	public void CabinetSwapsTheWeaponInHand()
	{
		Player p = Start();
		p.weaponsAvailable[1] = new Gun(ResourceObject.weapon_hailgun);
		Cabinet cab = Beside(ResourceObject.weapon_nailgun).GetComponent<Cabinet>();
		Assert.Contains("[label] E: Take Nailgun", Engine.ScreenText());
		Use();
		Assert.Equal(ResourceObject.weapon_nailgun, p.GetCurrentWeapon().resourceType);
		Assert.Equal(ResourceObject.weapon_blaster, cab.content);
		Assert.Equal("Take Blaster", Prompt);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ConsoleOpensItsMenuAndBackClosesIt()
	{
		Start();
		Beside(ResourceObject.console_upgrades);
		Assert.Equal("Use", Prompt);
		Use();
		Assert.Equal(MainState.console, Global.mainState);
		Assert.Equal(MenuState.console_upgrades, Global.menu.state);
		Use();
		Assert.Equal(MainState.console, Global.mainState);
		Engine.Click(Text.Get("GENERIC_BACK"));
		Engine.Frames(2);
		Assert.Equal(MainState.game, Global.mainState);
		Assert.Equal("Use", Prompt);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CrateOpensOnceAndBreaksSpillingItsContents()
	{
		Player p = Start();
		Beside(ResourceObject.box_with_bullets);
		Assert.Equal("Open", Prompt);
		Use(1);
		Assert.Single(Object.FindObjectsOfType(typeof(Pickup)), o => o.name != "postcard_empty");
		Engine.Frames(3);
		Assert.Equal(20, p.AskAmmo(AmmoType.bullet));
		Assert.DoesNotContain(Home.interactives, i => i.name == "box_with_bullets");
		Assert.Contains("oneshot pickup", string.Join("\n", Engine.sounds));

		Beside(ResourceObject.box_with_caps, 3f).GetComponent<Life>().Damage(1000f, DamageReason.shot);
		Engine.Frames(2);
		Assert.Single(Object.FindObjectsOfType(typeof(Pickup)), o => o.name != "postcard_empty");
		Beside(ResourceObject.box_with_caps, 3f).GetComponent<Life>().Damage(1000f, DamageReason.cleaned);
		Engine.Frames(2);
		Assert.Single(Object.FindObjectsOfType(typeof(Pickup)), o => o.name != "postcard_empty");
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CorpseIsSearchedOnce()
	{
		Player p = Start();
		int caps = p.caps;
		Beside(ResourceObject.corpse);
		Assert.Equal("Search", Prompt);
		Use();
		Use();
		Assert.Equal(caps + 5, p.caps);
		Assert.Null(Prompt);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ToggleSpawnsAndRemovesItsObject()
	{
		Start();
		ToggleOb t = SceneObject<ToggleOb>().GetComponent<ToggleOb>();
		t.ob = new GameObject("Lamp");
		Engine.Frames(2);
		Assert.Equal("Switch", Prompt);
		Use();
		Assert.NotNull(t.transform.Find("Lamp(Clone)"));
		Use();
		Assert.Null(t.transform.Find("Lamp(Clone)"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ReactionPlaysOncePerTouch()
	{
		Start();
		GameObject go = SceneObject<Reaction>();
		go.GetComponent<Interactive>().message = "";
		GameObject fx = new GameObject("Spark");
		go.GetComponent<Reaction>().pfxTouch = fx;
		Engine.Frames(10);
		Assert.Single(Object.FindObjectsOfType(typeof(Transform)), o => o.name == "Spark(Clone)");
		go.transform.position += new Vector3(5f, 0f, 0f);
		Engine.Frames(3);
		go.transform.position -= new Vector3(5f, 0f, 0f);
		Engine.Frames(3);
		Assert.Equal(2, Object.FindObjectsOfType(typeof(Transform)).Count(o => o.name == "Spark(Clone)"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SpawnTriggerWakesTheSpawnersOnce()
	{
		Start();
		Spawner s = Resource.Spawn(Home, 10f, 1f, ResourceObject.spawner_bullets, false).GetComponent<Spawner>();
		s.ShutDown(1000f);
		Engine.Frames(60);
		Assert.Equal(0, s.transform.childCount);
		Beside(ResourceObject.spawn_trigger);
		Assert.DoesNotContain(Home.interactives, i => i.name == "spawn_trigger");
		Engine.Frames(200);
		Assert.Equal(1, s.transform.childCount);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AreaTriggerReportsItsEvent()
	{
		Start(GameMode.tutorial);
		Assert.Equal(ChecklistType.bedroom, Hud.checklist.type);
		GameObject go = Resource.Spawn(Home, Global.player.transform.position + new Vector3(5f, 0f, 0f), ResourceObject.area_trigger, false, false);
		go.GetComponent<AreaTrigger>().doneEvent = DoneEvent.home_left_bedroom;
		Engine.Frames(2);
		Assert.Equal(ChecklistType.bedroom, Hud.checklist.type);
		Global.player.transform.position += new Vector3(5f, 0f, 0f);
		Engine.Frames(2);
		Assert.Equal(ChecklistType.home_tour, Hud.checklist.type);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DoorOpensAndGoesAtItsClipsEnd()
	{
		Start();
		GameObject door = Beside(ResourceObject.door);
		Engine.Frames(30);
		Assert.True(door != null);
		Assert.Equal("Open", Prompt);
		Use(30);
		Assert.True(door != null);
		Engine.Frames(40);
		Assert.True(door == null);
		Assert.Null(Prompt);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LeverInTutorialAndJourneyLocksOn()
	{
		Start(GameMode.tutorial);
		MagnetLever lever = Beside(ResourceObject.magnet_lever).GetComponent<MagnetLever>();
		Assert.Equal("Activate magnet", Prompt);
		Use();
		Use();
		Assert.Equal(MagnetState.on_disabled, lever.state);
		Assert.True(Global.ioMagnetLever.disabled);
		Assert.Null(Prompt);

		Start(GameMode.journey, "Sector");
		lever = Beside(ResourceObject.magnet_lever).GetComponent<MagnetLever>();
		Use();
		Assert.Equal(MagnetState.on_disabled, lever.state);
		Assert.True(Global.nextContainerTime > 0f);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LeverWithoutAWorldToggles()
	{
		Start();
		MagnetLever lever = Beside(ResourceObject.magnet_lever).GetComponent<MagnetLever>();
		Use();
		Assert.Equal(MagnetState.on, lever.state);
		Assert.Equal("Deactivate magnet", Prompt);
		Use();
		Assert.Equal(MagnetState.off, lever.state);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ArcadeLeverBringsAWaveThatFloatsAwayThenWaits()
	{
		Start(GameMode.arcade, "Sector");
		MagnetLever lever = Beside(ResourceObject.magnet_lever).GetComponent<MagnetLever>();
		for (int wave = 1; wave <= 2; wave++) {
			Use();
			Assert.Equal(MagnetState.on_disabled, lever.state);
			Assert.Null(Prompt);
			Engine.Frames(60 * (2 + wave));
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
			Assert.Equal(MagnetState.off, lever.state);
			Assert.Equal("Activate magnet", Prompt);
		}
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SpawnerSpawnsGroupsWithDelaysPausesAndIsDestroyedForScore()
	{
		Player p = Start();
		GameObject go = Resource.Spawn(Home, p.transform.position + new Vector3(10f, 0f, 0f), ResourceObject.spawner_mutant_small, false, false);
		Spawner s = go.GetComponent<Spawner>();
		s.spawnAmount = 2;
		s.firstSpawnGroupDelay = 1f;
		s.spawnGroupDelay = 3f;
		Engine.Frames(50);
		Assert.Equal(0, Enemy.nEnemies);
		Engine.Frames(20);
		Assert.Equal(1, Enemy.nEnemies);
		Engine.Frames(75);
		Assert.Equal(2, Enemy.nEnemies);
		Engine.Frames(105);
		Assert.Equal(2, Enemy.nEnemies);
		foreach (Enemy e in go.GetComponentsInChildren<Enemy>()) Object.Destroy(e.gameObject);
		Engine.Frames(150);
		Assert.Equal(0, Enemy.nEnemies);
		Engine.Frames(40);
		Assert.Equal(1, Enemy.nEnemies);

		s.Pause();
		Engine.Frames(300);
		Assert.Equal(1, Enemy.nEnemies);
		s.Unpause(false);
		Engine.Frames(70);
		Assert.Equal(2, Enemy.nEnemies);

		foreach (Enemy e in go.GetComponentsInChildren<Enemy>()) Object.Destroy(e.gameObject);
		p.transform.position += new Vector3(9.5f, 0f, 0f);
		Engine.Frames(400);
		Assert.Equal(0, Enemy.nEnemies);
		Assert.Equal("Destroy", Prompt);
		Use();
		Assert.True(go == null);
		Assert.Equal(Utils.SpawnersToScore(1), p.score);
		Assert.Equal(1, p.destroyedSpawners);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CargoBroughtHomeStacksInItsArea()
	{
		Player p = Start();
		GameObject wreck = new GameObject("Container wreck");
		wreck.transform.position = new Vector3(30f, 0f, 0f);
		Container c = wreck.AddComponent<Container>();
		c.width = 8;
		c.height = 4;
		c.tileWidth = c.tileHeight = 1.5f;
		Collectible item = Collectible.list[2];
		for (int i = 0; i < 9; i++) {
			Resource.Spawn(c, 2f, 1f, ResourceObject.cargo_random, false).GetComponent<Pickup>().collectible = item;
		}
		p.transform.position = c.transform.TransformPoint(new Vector3(3f, 1.5f, 0f));
		Engine.Frames(12);
		Assert.Equal(9, p.collected.Count);
		Assert.Equal(0, p.score);

		p.transform.position = Home.transform.TransformPoint(new Vector3(3f, 1f, 0f));
		Engine.Frames(2);
		float[] ends = Object.FindObjectsOfType(typeof(CommittingCargo)).Select(o => ((CommittingCargo)o).endY).ToArray();
		Assert.Equal(9, ends.Length);
		Assert.Equal(8, ends.Count(y => y == ends.Min()));
		Assert.True(ends.Max() > ends.Min());
		Assert.Equal(Utils.CargoToScore(9), p.score);
		Engine.Frames(120);
		Assert.Empty(Object.FindObjectsOfType(typeof(CommittingCargo)));
		Engine.Frames(60);
		Assert.Equal(Utils.CargoToScore(9), p.score);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TouchTakesTheNearestWithinATile()
	{
		Player p = Start();
		Beside(ResourceObject.console_main, 1.2f);
		Beside(ResourceObject.weapon_nailgun, -0.3f);
		Assert.Equal("Take Nailgun", Prompt);
		p.transform.position += new Vector3(1.2f, 0f, 0f);
		Engine.Frames(2);
		Assert.Equal("Use", Prompt);
		p.transform.position += new Vector3(0f, 3f, 0f);
		Engine.Frames(2);
		Assert.Null(Prompt);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DrawingsAndABlankPostcardWaitForTheUseKey()
	{
		Start();
		Beside(ResourceObject.drawings);
		Assert.Equal("Look", Prompt);
		Use();
		Assert.Equal(MenuState.drawings, Global.menu.state);
		Engine.Click(Text.Get("GENERIC_CLOSE"));
		Engine.Frames(2);
		Beside(ResourceObject.postcard_empty);
		Use();
		Assert.Equal(MenuState.postcard, Global.menu.state);
		Assert.True(Global.menu.postcardEditing);
		Assert.Empty(Engine.errors);
	}
}
