/*
 * Tests the menus and the account progress across runs. The earlier cargo comes from the service
 * file that Game.Account or Game.Promote writes. Promote boots the program itself, so tests that
 * use it go straight on to NewGame, while Account followed by Boot lets a test boot on its own.
 * BootOnTheSameService restarts on the file as the previous run left it.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 15 (run upgrades), 16 (promotions and ranks), 17 (result screens), 18 (parcel shop and
/// drawings), 19 (cargo hold) and 20 (postcards), with the account's earlier cargo kept by the online
/// service.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Clicks a cargo cell on the grid. Each cell is 24 pixels plus a gap relative to the screen,
	/// truncated to an int, and the +12 aims at the cell's middle. If d is 30, the cell at x 2 is
	/// clicked 72 pixels right of the grid's left edge. The y value is subtracted from
	/// Screen.height because the menu measures from the top.
	/// </summary>
	static string ClickCargo(int nr)
	{
		Collectible c = Collectible.list[nr];
		Menu m = Global.menu;
		float d = 24 + (int)Menu.RelX(0.006f);
		Engine.MoveMouse(Menu.RelX(m.cargoScreenLeft) + c.x * d + 12, Screen.height - Menu.RelY(m.cargoScreenTop) - c.y * d - 12);
		Engine.Frame();
		Engine.PressKey("mouse 0");
		Engine.Frame();
		return Engine.ScreenText();
	}

	static void UseConsole()
	{
		// The upgrade console stands on tile 5 of the home.
		Game.WalkTo(Container.GetStartContainer(), 5);
		Game.Use();
	}

	[Fact]
	public void UpgradesAreBoughtAtTheConsoleWithCaps()
	{
		Game.Promote(Platform.login, Game.Range(0, 80));
		Player p = Game.NewGame();
		UseConsole();
		Assert.Equal(MainState.console, Global.mainState);
		// The run starts with 20 caps. Running boots cost 6 and are then shown as installed rather
		// than offered again, while a snack costs 2 and stays on sale.
		Assert.Equal(20, p.caps);
		string s = Game.Click("Running boots");
		Assert.Equal(14, p.caps);
		Assert.Equal(1.2f, Upgrades.moveSpeed, 3);
		Assert.DoesNotContain("[button] Running boots", s);
		Assert.Contains("[label] Installed", s);
		s = Game.Click("Snack");
		Assert.Equal(12, p.caps);
		Assert.Contains("[button] Snack", s);

		Game.Click(Text.Get("GENERIC_BACK"));
		Assert.Equal(MainState.game, Global.mainState);
		Assert.Equal(MenuState.none, Global.menu.state);
		Assert.Null(Console.currentConsole);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CargoBroughtHomeLeadsThroughTheResultsRaisesTheRankAndItsPromotionApplies()
	{
		Game.Account(Game.Range(0, 7));
		Game.Boot();
		Game.NewGame(GameMode.arcade, "OMEGA5");
		// BringCargoHome fetches cargo 34; while it is being committed, one CommittingCargo object
		// exists, and it is gone after 120 frames.
		Player p = Game.BringCargoHome();
		Assert.Contains(p.collected[0], Cargo.available);
		Assert.Single(Object.FindObjectsOfType(typeof(CommittingCargo)));
		Assert.Equal(Utils.CargoToScore(1), p.score);
		Engine.Frames(120);
		Assert.Empty(Object.FindObjectsOfType(typeof(CommittingCargo)));
		string s = Game.Leave();
		Assert.Equal(MenuState.result_newcargo, Global.menu.state);
		Assert.Contains("[label] Cargo found", s);
		Assert.Contains("[label] Glass unicorn", s);
		s = Game.Click("Continue");
		Assert.Equal(MenuState.result_progress, Global.menu.state);
		Assert.Contains("[label]  of 88 cargo found", s);
		// Splitting into lines makes the check match "[label] 3" as a whole line, not as the start
		// of a longer number.
		Assert.Contains("[label] 3", s.Split('\n'));
		Assert.Contains("[label] (" + UpgradesMeta.RankTitle(3) + ")", s);
		Assert.Contains("[texture] Rubber duck", s);
		Assert.Contains("[texture] unknown", s);
		Assert.Contains("[label] 1x", ClickCargo(34));
		Assert.Contains("[label] Unknown", ClickCargo(40));
		s = Game.Click("Continue");
		Assert.Equal(MenuState.result_rewards, Global.menu.state);
		Assert.Contains("[label] Promotion!", s);
		Assert.Contains("[label] Reward: " + Text.Get("METAUPGRADE_CAPS1"), s);
		// The promotion's reward is only unlocked once Continue leaves the result screens.
		Assert.False(UpgradesMeta.IsUnlocked(UpgradeEffectMeta.money0));
		Assert.Contains("[button] New game", Game.Click("Continue"));
		Assert.True(UpgradesMeta.IsUnlocked(UpgradeEffectMeta.money0));
		Assert.False(UpgradesMeta.IsUnlocked(UpgradeEffectMeta.maintenance_menu));

		s = Game.Click(Text.Get("MENUMAIN_PROGRESS"));
		Assert.Contains("[label] 3", s.Split('\n'));
		Assert.Contains("[label] Next reward: " + Text.Get("METAUPGRADE_MAINTENANCE"), Game.Click("Promotions"));
		Game.Click("Back");
		Game.Click("Back");
		Assert.Equal(MenuState.main, Global.menu.state);
		Assert.Equal(10, Game.NewGame().caps);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// With the music at 75%, the pass's calm music turns to its battle variant as the player's
	/// health runs low, at the same volume.
	/// </summary>
	[Fact]
	public void APassFoundShowsItselfAmongTheResults_ItsMusicTurnsToBattleAtTheSameVolume()
	{
		Game.Boot();
		Game.Click("Options");
		// Clicking the volume button turns 100% into the 75% checked below.
		Game.Click("Music volume: 100%");
		Game.Click("Back");
		Player p = Game.NewGame(GameMode.arcade, "A268");
		Container c = Game.PullLeverAndEnter();
		Game.WalkTo(c, Game.Tile(c, "sector_pass"));
		Assert.True(p.sectorPassTaken);
		AudioSource music = Global.music.audioSourceMusic;
		Engine.Frames(60);
		Assert.Equal("musicSectorPass", music.clip.name);
		Assert.Equal(0.75f, music.volume, 3);
		Engine.Frames(580);
		Assert.Equal("musicSectorPassBattle", music.clip.name);
		Assert.Equal(0.75f, music.volume, 3);
		Assert.Contains("[label] Sector pass found", Game.Leave());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AParcelIsPaidWithCargoAndBringsDrawingsToTheNextStart()
	{
		// Three pieces of nr 0 and one of nr 1 are written as the line "cargo, 0, 0, 3, 1, 1",
		// separated by tabs.
		Game.Account(0, 0, 0, 1);
		Game.Boot();
		Game.NewGame();
		Game.Leave();
		Assert.Contains("[label] 3x", ClickCargo(0));
		string s = Game.Click("Send a parcel");
		Assert.Equal(MenuState.shop, Global.menu.state);
		Assert.Contains("[label] 15", s);
		Assert.Contains("[label] Paid: 0", s);
		Assert.DoesNotContain("[button] Send parcel", s);
		// Two clicks on cargo 0 pay 10 and one click on cargo 1 brings the total to 20. Only once
		// the price of 15 is met is the parcel offered. Afterwards one piece of nr 0 and none of
		// nr 1 remain.
		ClickCargo(0);
		s = ClickCargo(0);
		Assert.Contains("[label] Paid: 10", s);
		Assert.DoesNotContain("[button] Send parcel", s);
		s = ClickCargo(1);
		Assert.Contains("[label] Paid: 20", s);
		Assert.Contains("[button] Send parcel", s);
		s = Game.Click("Send parcel");
		Assert.Equal(MenuState.result_progress, Global.menu.state);
		Assert.DoesNotContain("[button] Send a parcel", s);
		Assert.Equal(1, Database.cargoList[0].i);
		Assert.Equal(0, Database.cargoList[1].i);

		// The drawings arrive on the next start, so the program restarts on the service file as it
		// was left.
		Game.BootOnTheSameService(Platform.login);
		Game.NewGame();
		Game.WalkTo(Container.GetStartContainer(), 10);
		Assert.Equal("Look", Game.Prompt);
		Game.Use();
		s = Engine.ScreenText();
		Assert.Contains("[texture] drawing3", s);
		Assert.DoesNotContain("[button] Next", s);
		Assert.Contains("[texture] drawing2", Game.Click("Previous"));
		Assert.Contains("[texture] drawing3", Game.Click("Next"));
		Game.Click("Close");
		Assert.Equal(MainState.game, Global.mainState);
		Assert.Equal(MenuState.none, Global.menu.state);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ACompletedSetGivesAScannerToInstall()
	{
		// Replacing nr 34 with a second nr 0 leaves cargo 34 as the only one not yet found.
		// Bringing it home completes the unicorns set.
		int[] found = Game.Range(0, 37);
		found[34] = 0;
		Game.Promote(Platform.login, found);
		Game.NewGame(GameMode.arcade, "OMEGA5");
		Game.BringCargoHome();
		Game.Leave();
		string s = Game.Click("Continue");
		Assert.Contains("[label] Set completed!", s);
		Assert.Contains("[button]  - " + Collectible.CargoSetName(CargoSet.unicorns), s);
		Assert.Contains("[label] Scanners available: ", s);
		int available = Global.menu.paScannersAvailable;
		ClickCargo(34);
		Game.Click("Install scanner");
		s = Game.Click("Sure? Click to install");
		Assert.Contains("[label] Scanner installed", s);
		Assert.Contains(Collectible.list[34], MetaData.scanners);
		Assert.Equal(available - 1, Global.menu.paScannersAvailable);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheBackMenuGoesOnWithTheRunOrLeavesIt()
	{
		Game.Start();
		Engine.PressKey("escape");
		Engine.Frame();
		Assert.Equal(MainState.backmenu, Global.mainState);
		Game.Click(Text.Get("GENERIC_CONTINUE"));
		Assert.Equal(MainState.game, Global.mainState);
		Assert.Equal(MenuState.none, Global.menu.state);
		Engine.PressKey("escape");
		Engine.Frame();
		Game.Click(Text.Get("MENUBACK_LEAVE"));
		// Leaving with no new cargo skips the new-cargo screen and opens on the progress screen.
		Assert.Equal(MainState.postgame, Global.mainState);
		Assert.Equal(MenuState.result_progress, Global.menu.state);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Each run's blank postcard in the home is written and sent: the first to an email address, nine
	/// more to the wife, whose replies bring the moose hat to the upgrades console.
	/// </summary>
	[Fact]
	public void PostcardsAreWrittenAndSent_TheTenthBringsTheMooseHat()
	{
		Game.Promote(Platform.login, Game.Range(0, 8));
		// The runs go on without a reboot, so postcards and replies build up across all ten. The
		// postcard stands on tile 1 of the home.
		for (int i = 0; i < 10; i++)
		{
			Game.NewGame();
			Game.WalkTo(Container.GetStartContainer(), 1);
			Game.Use();
			Assert.True(Global.menu.postcardEditing);
			if (i == 0)
			{
				Engine.Type("Wish you were here");
				Engine.Frame();
				Assert.Contains("[label] Send", Game.Click("Email address"));
				Engine.Type("Me@Home.example");
			}
			else
			{
				// Choosing the wife shows no Send button until some text has been typed.
				Assert.DoesNotContain("[button] Send", Game.Click("Wife"));
				Engine.Type("Hi");
			}
			Engine.Frame();
			Game.Click("Send");
			Assert.Equal(i == 9, Email.emails.Exists(e => e.type == EmailType.moosehat));
			Game.Leave();
			Game.ContinueToMainMenu();
		}
		// The typed address is stored in lower case.
		Assert.Equal("me@home.example", Database.sent[0].receiverEmail);
		Assert.Equal("Wish you were here", Database.sent[0].text);
		Assert.Equal(9, Email.emails.FindAll(e => e.type == EmailType.postcard_re_wife).Count);

		Player p = Game.NewGame();
		UseConsole();
		Game.Click("Moose hat");
		Assert.Equal(HatType.moose, p.hat);
		Assert.Empty(Engine.errors);
	}
}
