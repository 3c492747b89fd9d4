using System;
using System.IO;
using System.Runtime.InteropServices;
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
	public void DeathEndsTheRunAndTheResultsLeadBackToTheMainMenu()
	{
		Player p = Game.Start();
		Game.Choke();
		Assert.Equal(MainState.dead, Global.mainState);
		Engine.Frames(300);
		Assert.Equal(MenuState.result_progress, Global.menu.state);
		Assert.NotNull(Highscore.lastResult);
		Engine.Click("Continue");
		Engine.Frames(2);
		Assert.Equal(MenuState.result_rewards, Global.menu.state);
		Engine.Click("Continue");
		Engine.Frames(2);
		Assert.Equal(MenuState.main, Global.menu.state);
		Game.NewGame();
		Assert.Equal(MainState.game, Global.mainState);
		Assert.NotSame(p, Global.player);
		Assert.Single(Container.containers);
		Assert.True(Container.GetStartContainer().audioHomeContainer.isPlaying);
		Assert.False(Global.cam.consoleView);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheNavigatorFliesTheHomeHomeForGoodAndEndsTheRun()
	{
		Game.Start();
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
		Assert.Equal("[NO_SUCH_CODE]", Text.Get("NO_SUCH_CODE"));
		Assert.Contains(Text.Get("MENUUNLOCK_HOME"), Home.names);

		string lang = Path.Combine(Application.dataPath, "lang.txt");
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
		new GameObject("Level").AddComponent<Sub>();
		Program.Frames(1);
		Assert.Equal(MenuState.main, Global.menu.state);
		Assert.Contains("[button] New game", Engine.ScreenText());
	}

	[DllImport("libc")] static extern int dup(int fd);
	[DllImport("libc")] static extern int dup2(int fd, int fd2);
	[DllImport("libc")] static extern int fflush(IntPtr stream);

	/// <summary>
	/// What the native Steam stand-in prints while the action runs.
	/// </summary>
	static string SteamOutput(Action action)
	{
		string path = Path.GetTempFileName();
		int saved = dup(1);
		using (FileStream f = File.OpenWrite(path)) dup2((int)f.SafeFileHandle.DangerousGetHandle(), 1);
		try { action(); }
		finally { fflush(IntPtr.Zero); dup2(saved, 1); }
		string text = File.ReadAllText(path);
		File.Delete(path);
		return text;
	}

	/// <summary>
	/// In a running game, a toilet drifts out into space and a corpse is searched.
	/// </summary>
	static void ToiletInSpaceAndCorpse(Platform platform)
	{
		Player p = Game.Start(platform);
		GameObject toilet = new GameObject("toilet");
		toilet.transform.position = p.transform.position;
		toilet.AddComponent<ContainerObject>().InitContainer(p.containerObject.container);
		toilet.AddComponent<Toilet>();
		Engine.Frames(2);
		toilet.transform.position += new Vector3(500, 0, 0);
		GameObject corpse = new GameObject("corpse");
		corpse.AddComponent<Interactive>();
		corpse.AddComponent<Corpse>().content = PickupType.credits;
		corpse.SendMessage("OnCorpseSearch", p);
		Engine.Frames(3);
	}

	[Fact]
	public void SteamHearsAchievementsAndStatsOnlyOnTheSteamPlatform()
	{
		Game.SteamUser("7");
		string onSteam = SteamOutput(() => ToiletInSpaceAndCorpse(Platform.steam));
		Assert.Contains("steam: achievement " + (int)Achievement.toilet_in_space, onSteam);
		Assert.Contains("steam: stat " + (int)SteamStat.corpses_looted, onSteam);
		Assert.Contains("steam: save", SteamOutput(Engine.Quit));
		Assert.DoesNotContain("steam:", SteamOutput(() => ToiletInSpaceAndCorpse(Platform.login)));
	}
}
