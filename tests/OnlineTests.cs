using UnityEngine;
using Xunit;

/// <summary>
/// The options screen, the player on Steam, the postcards that reach this player, what the online
/// service keeps across starts, the HUD's highscore line, and the sounds and effects of the menus and
/// the home, through the running game.
/// </summary>
public class OnlineTests
{
	static Container Home { get { return Container.GetStartContainer(); } }

	/// <summary>
	/// Writes the home's blank postcard: its text, the clicks that choose its receiver, then Send.
	/// </summary>
	static void WriteCard(string text, params string[] receiver)
	{
		Game.WalkTo(Home, 1);
		Game.Use();
		Engine.Type(text);
		Engine.Frame();
		foreach (string r in receiver) Game.Click(r);
		Game.Click("Send");
	}


	[Fact]
	public void OptionsFromTheMainMenuAndTheBackMenuTakeEffectAtOnce()
	{
		Game.Boot();
		Game.Click("Options");
		Assert.True(Global.cam.effectVignetting.enabled);
		Game.Click("Fast");
		Assert.False(Global.cam.effectVignetting.enabled);
		Game.Click("Music volume: 100%");
		Assert.Equal(0.75f, Global.music.audioSourceMusic.volume, 3);
		Assert.Contains("[button] Gamma: 1.5", Game.Click("Gamma: 1.0"));
		Assert.Equal(1.5f, Global.cam.effectGamma.gammaCorrection);
		Assert.Contains("[button] New game", Game.Click("Back"));

		Game.NewGame();
		Game.WalkTo(30f);
		Game.DrillAhead();
		Game.WalkTo(30f);
		Assert.Equal(1f, AudioListener.volume);
		Engine.PressKey("escape");
		Engine.Frame();
		Game.Click("Options");
		Game.Click("Silent space");
		Assert.Equal(0f, AudioListener.volume);
		Game.Click("Aim with the cursor keys");
		Assert.Equal(AimType.cursor_keys, Controls.aimType);
		Assert.Contains("[button] Leave the run", Game.Click("Back"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void OnSteamTheUserSignsCardsToFriends_WithNobodyLoggedInTheGameGoesNoFurther()
	{
		Game.SteamUser(null);
		Game.Boot(Platform.steam);
		string s = Engine.ScreenText();
		Assert.Contains("[label] " + Text.Get("MENUSTEAM_FAILURE"), s);
		Assert.DoesNotContain("New game", s);
		Game.Click("Quit");
		Assert.True(Engine.quitRequested);

		Game.SteamUser("4242", "Bo", "5151,6161");
		Game.Start(Platform.steam);
		WriteCard("Hello", "Another player", "6161");
		Postcard card = Database.sent[0];
		Assert.Equal(4242, card.senderId);
		Assert.Equal("bo", card.senderName);
		Assert.Equal(6161, card.receiverId);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ACardSentToThisUserArrivesAndTheGarlandShowsIt_ACrateHoldsACardAnotherPlayerWrote()
	{
		Game.SteamUser("5151", "Ann", "4242");
		Game.Start(Platform.steam);
		WriteCard("Hi Bo", "Another player", "4242");
		Engine.PressKey("escape");
		Engine.Frame();
		Game.Click("Leave the run");
		Game.Click("Continue");
		Game.Click("Continue");
		Game.NewGame();
		WriteCard("Dear wife", "Wife");

		Game.SteamUser("4242", "Bo");
		Game.BootOnTheSameService(Platform.steam);
		Game.NewGame(GameMode.arcade, "D2");
		Game.WalkTo(Home, 2);
		Game.Use();
		string s = Engine.ScreenText();
		Assert.Contains("[label] Hi Bo", s);
		Assert.Contains("[label] From: ann", s);
		Game.Click("Back");
		Game.WalkTo(Home, 4);
		Game.Use();
		Assert.Contains("[label] Hi Bo", Engine.ScreenText());
		Game.Click("Back");

		Container c = Game.PullLeverAndEnter();
		Game.WalkTo(c, Game.Tile(c, "box_with_postcard"));
		Game.Use();
		Game.Use();
		s = Engine.ScreenText();
		Assert.Contains("[label] Dear wife", s);
		Assert.Contains("[label] From: ann", s);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// The service holds an account with 7 cargo and a score in world OMEGA5: the HUD names that score
	/// as the next one, and Top score! once passed. The next start counts the cargo brought home, whose
	/// promotion applies from the start, and the run's score.
	/// </summary>
	[Fact]
	public void CargoAndScoreOfOneStartCountInTheNext_TheHudNamesTheWorldsNextHighscore()
	{
		Game.Service("cargo\t0\t0\t1\t1\t1\t2\t1\t3\t1\t4\t1\t5\t1\t6\t1", "score\tOMEGA5\tann\t50");
		Game.Boot();
		Assert.Equal(0, Game.NewGame(GameMode.arcade, "OMEGA5").caps);
		Assert.Contains("[label] Next: 1. ann - 50", Engine.ScreenText());
		Game.BringCargoHome();
		Assert.Contains("[label] Top score!", Engine.ScreenText());
		Game.Leave();

		Game.BootOnTheSameService(Platform.login);
		Assert.Equal(10, Game.NewGame(GameMode.arcade, "OMEGA5").caps);
		Assert.Contains("[label] Next: 2. ann - 50", Engine.ScreenText());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AHoveredButtonSounds_TheLeverClicksAndHums_ABattleLayerPlays_BloomStartsOff()
	{
		Game.Boot();
		Assert.False(Global.cam.effectBloom.enabled);
		Rect r = Engine.LastGui.Find(e => e.text == "New game").rect;
		Engine.MoveMouse(r.center.x, Screen.height - r.center.y);
		Engine.Frame();
		Assert.Contains(Engine.sounds, x => x.StartsWith("oneshot sfxButtonOver"));

		Player p = Game.NewGame(GameMode.arcade, "M8");
		Game.WalkTo(Home, 9);
		Game.Use();
		Assert.Contains(Engine.sounds, x => x.StartsWith("oneshot lever_on"));
		Assert.True(Home.audioMagnet.isPlaying);
		Engine.Frames(200);
		// Burnt by the flamethrower at the door and beset by the mutants, the player is stressed enough
		// for battle layer 1.
		Container c = Game.Enter(Container.containers.Find(o => o.docked));
		Game.WalkTo(c, 3);
		string layer1 = null;
		for (int i = 0; i < 900 && layer1 == null; i++)
		{
			Engine.Frame();
			if (Global.music.audioSourceBattle1.isPlaying) layer1 = Global.music.audioSourceBattle1.clip.name;
		}
		Assert.EndsWith("1", layer1);
		Assert.Equal(Global.music.audioSourceBattle0.volume, Global.music.audioSourceBattle1.volume);
		Assert.Empty(Engine.errors);
	}
}
