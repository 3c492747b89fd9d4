/*
 * Drives the running game through boot, the main menu, a run, death, the flight home, text loading
 * and a level started on its own. Each test sets up its game through Game.Boot, Game.Start or
 * Game.Fresh, then plays frames and reads shared globals such as Global.mainState, Global.menu,
 * Global.music and Container.containers. Most tests end by asserting that Engine.errors stayed
 * empty.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootShowsTheMainMenu()
	{
		Game.Boot();
		Assert.Equal(MainState.menu, Global.mainState);
		Assert.Equal(MenuState.main, Global.menu.state);
		Assert.Contains("[button] New game", Engine.ScreenText());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheStartButtonStartsAGame()
	{
		Player p = Game.Start();
		Assert.NotNull(p);
		Assert.Equal(MainState.game, Global.mainState);
		Assert.Equal(ContainerType.home, p.containerObject.container.type);
		Assert.Contains("[label] Score", Engine.ScreenText());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DeathEndsTheRunWithItsMessageAndMusic_TheNextGameStartsClean()
	{
		Player p = Game.Start();
		Game.Choke();
		Assert.Equal(MainState.dead, Global.mainState);
		Assert.Contains("[label] You died", Engine.ScreenText());
		// The death clip is checked after 40 frames and the result menu after 300 in all, so the
		// death screen must hold in between.
		Engine.Frames(40);
		Assert.Equal("musicDeath", Global.music.audioSourceMusic.clip.name);
		Engine.Frames(260);
		Assert.Equal(MenuState.result_progress, Global.menu.state);
		Assert.NotNull(Highscore.lastResult);
		Game.ContinueToMainMenu();
		Game.NewGame();
		Assert.Equal(MainState.game, Global.mainState);
		Assert.NotSame(p, Global.player);
		// A count above one here would mean containers from the dead run survived into the new
		// game.
		Assert.Single(Container.containers);
		Assert.True(Container.GetStartContainer().audioHomeContainer.isPlaying);
		Assert.False(Global.cam.consoleView);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheNavigatorFliesTheHomeHomeForGoodAndEndsTheRun()
	{
		Game.Start();
		// Holding d for 90 frames moves the player before e is pressed, which opens the menu whose
		// home entry is clicked.
		Engine.HoldKey("d");
		Engine.Frames(90);
		Engine.ReleaseKey("d");
		Engine.PressKey("e");
		Engine.Frames(2);
		Engine.Click(Text.Get("MENUNAVIGATOR_HOME"));
		Engine.Frames(60);
		Assert.Equal(MainState.home, Global.mainState);
		Assert.True(Home.traveling);
		Assert.Null(Global.cam.target);
		Assert.Equal(0.2f, Global.cam.effectVignetting.chromaticAberration);
		Engine.Frames(240);
		Assert.False(Home.traveling);
		// A z beyond 1000 shows that the flight moved the start container far along z.
		Assert.True(Container.GetStartContainer().transform.position.z > 1000f);
		Assert.Equal("musicEnding", Global.music.audioSourceMusic.clip.name);
		Engine.Frames(120);
		Assert.True(Home.finished);
		Assert.Equal(MenuState.result_progress, Global.menu.state);
		Assert.NotNull(Highscore.lastResult);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TextLoadsFillsPluralsAndFallsBack()
	{
		Game.Boot();
		Assert.Equal("Back", Text.Get("GENERIC_BACK"));
		Assert.Contains("7", Text.Get("MENUPROGRESS_NCARGO", "7"));
		Assert.NotEqual(Text.GetPlural("AMMO_NAIL", 1), Text.GetPlural("AMMO_NAIL", 5));
		// An unknown code comes back as the code in brackets.
		Assert.Equal("[NO_SUCH_CODE]", Text.Get("NO_SUCH_CODE"));
		Assert.Contains(Text.Get("MENUUNLOCK_HOME"), Home.names);

		string lang = Path.Combine(Application.dataPath, "lang.txt");
		// The finally deletes lang.txt, so later boots do not pick up French.
		File.WriteAllText(lang, "fr");
		try
		{
			Game.Boot();
			Assert.Equal(Language.fr, Text.language);
			Assert.Equal("(FR)GENERIC_BACK", Text.Get("GENERIC_BACK"));
		}
		finally { File.Delete(lang); }
	}

	[Fact]
	public void ALevelStartedAloneLoadsTheStartLevel()
	{
		Game.Fresh();
		// No boot comes first: a bare object named Level with a Sub component must reach the main
		// menu within one frame.
		new GameObject("Level").AddComponent<Sub>();
		Program.Frames(1);
		Assert.Equal(MenuState.main, Global.menu.state);
		Assert.Contains("[button] New game", Engine.ScreenText());
	}
}
