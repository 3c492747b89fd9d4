using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: sits on the start scene's object beside Menu, Hud and Music, and holds the game's
/// shared state and the scene's references.
/// </summary>
public class Global : MonoBehaviour
{
	// Scene references (set by the scene)

	public Shader shaderDissolve;
	public Texture textureDissolve;
	public Camera cameraMain;
	public Cam camMain;
	public Transform spaceTransform;
	public Sky[] skiesScene;
	public Platform platformScene = Platform.login;
	public Language languageScene = Language.en;
	public float deathDelay = 4f;

	// Shared state

	public static Global global0;
	public static Player player;
	public static Hud hud;
	public static Menu menu;
	public static Music music;
	public static Cam cam;
	public static Camera camera;
	public static Sky[] skies;
	public static Transform space;
	public static Interactive ioMagnetLever, ioNavigator;

	public static MainState mainState;
	public static GameMode gameMode;
	public static Platform platform;
	public static ArcadeState arcadeState;
	public static float arcadeWait;
	public static int arcadeNContainers;
	public static float nextContainerTime;
	public static string worldName = "";
	public static int day;
	public static int userId;
	public static bool local;
	public static bool cheat;
	public static bool xmas;
	public static bool logMusic;
	public static bool hideHighscores;
	public static bool wormholeActive;

	public static int levelStart = 0, levelMenu = 0, levelGame = 0;

	public static float optionsVolumeMusic = 1.0f, optionsVolumeSound = 1.0f;
	public static bool optionsSilentSpace;
	public static int optionsCrosshairInfo = 1;

	public static string onlineMessage1 = "", onlineMessage2 = "", onlineMessageLink = "", onlineMessageUrl = "";

	void Awake()
	{
		global0 = this;
		camera = cameraMain;
		cam = camMain;
		skies = skiesScene;
		space = spaceTransform;
		platform = platformScene;
		menu = GetComponent<Menu>();
		hud = GetComponent<Hud>();
		music = GetComponent<Music>();
		player = null;
		mainState = MainState.none;
	}

	void Start()
	{
		Text.Init(languageScene);
		SoundManager.Init();
		UpgradesMeta.Init();
		music.Init();
		if (platform == Platform.steam)
		{
			// A steam build goes no further without Steam.
			if (!Steam.Init())
			{
				mainState = MainState.menu;
				menu.state = MenuState.steam_failure;
				return;
			}
			userId = (int)Steam.GetUserID();
			Steam.SynchFriends();
		}
		Database.Load();
		MetaData.ApplyPromotions();
		ShowMainMenu();
	}

	void Update()
	{
		Steam.Update();
		if (mainState == MainState.game && Controls.WasPressed(Key.menu_open))
		{
			mainState = MainState.backmenu;
			menu.state = MenuState.backMenu;
			// The game's time stands still while the back menu is open, as the engine pauses.
			Time.timeScale = 0f;
		}
	}

	void OnApplicationQuit()
	{
		Steam.Save();
		Steam.Outit();
	}

	public void ShowMainMenu()
	{
		Menu.travelHyperdrive = false;
		mainState = MainState.menu;
		menu.state = MenuState.main;
		Music.UpdateMusic();
		Audio.SetEnv();
		cam.MainMenuEffect();
	}

	/// <summary>
	/// The main menu's start button: the start animation runs, and its end sends StartGame.
	/// </summary>
	public void StartGame()
	{
		mainState = MainState.game_starting;
		menu.state = MenuState.none;
		Music.UpdateMusic();
		transform.Find("MainMenuContainer").animation.Play("StartGame");
	}

	void AnimEvent_StartGame()
	{
		// What the last run left, in its containers or out in space, goes with them.
		foreach (Container old in Container.containers) Destroy(old.gameObject);
		foreach (ContainerObject old in FindObjectsOfType(typeof(ContainerObject))) Destroy(old.gameObject);
		Container.containers.Clear();

		GameObject co = new GameObject("Container home");
		Container c = co.AddComponent<Container>();
		c.type = ContainerType.home;
		c.width = gameMode == GameMode.tutorial ? 18 : 12;
		c.height = 4;
		c.tileWidth = c.tileHeight = 1.5f;
		c.audioHomeContainer = co.AddComponent<AudioSource>();
		c.audioMagnet = co.AddComponent<AudioSource>();
		c.audioMagnet.clip = Resources.Load("Sounds/magnet") as AudioClip;
		GameObject screen = new GameObject("ConsoleScreen");
		screen.transform.parent = co.transform;
		screen.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
		c.transformConsoleScreen = screen.transform;
		Monitor monitor = new Monitor(new RenderTexture(256, 192, 16));

		GameObject po = new GameObject("Player");
		po.transform.position = co.transform.TransformPoint(new Vector3(3f * c.tileWidth, c.tileHeight + 0.5f, 0f));
		po.layer = (int)LC.player;
		po.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.8f, 0.6f);
		po.AddComponent<AudioSource>();
		po.AddComponent<Character>();
		po.AddComponent<ContainerObject>().InitContainer(c);
		player = po.AddComponent<Player>();
		// Life after Player: the pain that a frame of choking adds is drawn before Player fades it.
		player.life = po.AddComponent<Life>();
		player.sfxBuy = menu.sfxBuy;

		// The home's blank postcard, consoles and lever, left to right about the player's start.
		Resource.Spawn(c, 1, 1, ResourceObject.postcard_empty, false);
		if (UpgradesMeta.IsUnlocked(UpgradeEffectMeta.upgrade_menu)) Resource.Spawn(c, 5, 1, ResourceObject.console_upgrades, false);
		if (UpgradesMeta.IsUnlocked(UpgradeEffectMeta.maintenance_menu)) Resource.Spawn(c, 8, 1, ResourceObject.console_maintenance, false);
		ioNavigator = Resource.Spawn(c, 7, 1, ResourceObject.console_navigator, false).GetComponent<Interactive>();
		ioMagnetLever = Resource.Spawn(c, 9, 1, ResourceObject.magnet_lever, false).GetComponent<Interactive>();
		arcadeState = ArcadeState.start;
		arcadeWait = 0f;
		arcadeNContainers = 0;
		nextContainerTime = 0f;
		if (gameMode == GameMode.tutorial) Tutorial.AddToStartContainer(c);

		Upgrades.Init();
		UpgradesMeta.GameStarted();
		Postcard.Init(player.postcardsReceived);
		// The start container's content and the run's six pieces of cargo are drawn from the world's seed.
		Rnd.SetBaseSeed(worldName);
		Rnd.SetSeeded(0);
		List<Collectible> available = new List<Collectible>(Collectible.list);
		while (available.Count > 6) available.RemoveAt(Rnd.SRange(0, available.Count));
		UpgradesMeta.AddToStartContainer(c);
		Postcard.AddToStartContainer(c);
		Rnd.SetUnseeded();
		Cargo.Init(available);
		foreach (Email e in Email.emails)
		{
			if (e.type == EmailType.gift)
			{
				Resource.Spawn(c, 10, 1, ResourceObject.drawings, false);
				break;
			}
		}
		hud.Init(player, player.life);
		hud.SetConsoleScreen(monitor.rtScreen);
		hud.SetArrow(c);
		Hud.checklist = gameMode == GameMode.tutorial ? new Checklist(ChecklistType.bedroom) : null;
		cam.Init(player.containerObject);
		cam.SpaceEffect(false);
		mainState = MainState.game;
		Music.UpdateMusic();
		Audio.SetEnv(c);
	}

	/// <summary>
	/// The death music plays for a while, then the result screens follow.
	/// </summary>
	public void PlayerDied()
	{
		if (Console.currentConsole != null) Console.currentConsole.Close();
		menu.state = MenuState.none;
		mainState = MainState.dead;
		Music.UpdateMusic();
		StartCoroutine(CEndRun(deathDelay));
	}

	IEnumerator CEndRun(float delay)
	{
		yield return new WaitForSeconds(delay);
		EndRun();
	}

	/// <summary>
	/// Going home for good: the home turns and flies off, the ending music plays, then the results.
	/// With the hyperdrive unlocked this is its travel, which wins the game.
	/// </summary>
	public IEnumerator CGoHome()
	{
		Menu.travelHyperdrive = UpgradesMeta.IsUnlocked(UpgradeEffectMeta.hyperdrive);
		if (Menu.travelHyperdrive) Steam.Gain(Achievement.won);
		mainState = MainState.home;
		Home.traveling = true;
		Home.finished = false;
		Music.UpdateMusic();
		hud.Outit();
		cam.EndingEffect();
		yield return cam.StartCoroutine(cam.CFlyAway());
		Home.traveling = false;
		Music.UpdateMusic();
		while (music.audioSourceMusic.isPlaying) yield return 0;
		Home.finished = true;
		Music.UpdateMusic();
		EndRun();
	}

	/// <summary>
	/// The run is over: its result leads to the result screens, whose last Back returns to the main menu.
	/// </summary>
	public void EndRun()
	{
		Time.timeScale = 1f;
		GameResult result = new GameResult();
		result.newCargo = player.collected.GetRange(0, Container.GetStartContainer().nCargoStored);
		result.passFound = player.sectorPassTaken;
		Highscore.lastResult = result;
		Database.AddHighscore(worldName, Steam.GetUserName(), player.score);
		hud.Outit();
		mainState = MainState.postgame;
		menu.ShowResults();
	}
}
