/*
 * Checks the HUD, the camera, the music and the sound effects during whole runs driven by the Game
 * helpers. Each test boots a fresh program and plays with simulated keys, mouse and frames. It
 * then reads the screen text, the camera's transform or the audio sources, and it ends by
 * asserting that the engine logged no errors.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 4 (HUD), 5 (camera), 6 (music and ambience) and 7 (sound effects), in a running game.
/// </summary>
public class HudTests
{
	/// <summary>
	/// Counts a source that is stopped but still holds a clip as silent, so tests can compare
	/// against an empty string.
	/// </summary>
	static string MusicClip()
	{
		AudioSource a = Global.music.audioSourceMusic;
		return a.isPlaying ? a.clip.name : "";
	}

	[Fact]
	public void HudShowsHealthAmmoCapsScoreAndTheWayHome()
	{
		// Promote boots with eight pieces of cargo, because Range leaves out its upper bound.
		// Calling Start here would boot again and begin without the account.
		Game.Promote(Platform.login, Game.Range(0, 8));
		Game.NewGame();
		string s = Engine.ScreenText();
		Assert.Contains("[texture] life_Texture", s);
		Assert.Contains("[label] -", s);
		Assert.Contains("[texture] iconCap\n[label] :\n[label] 10", s);
		Assert.Contains("[label] Score", s);
		// The arrow pointing home is only expected once the player has left the home.
		Assert.DoesNotContain("edgeIconHome", s);

		// Going right through the home's single right wall puts the player in space, where the
		// home icon appears.
		Game.WalkTo(30f);
		Game.DrillAhead();
		Game.WalkTo(30f);
		Assert.Contains("[texture] edgeIconHome", Engine.ScreenText());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CameraFollowsZoomsAndVisitsTheConsole()
	{
		Player p = Game.Start();
		Transform cam = Global.cam.transform;
		Game.WalkTo(6f);
		Assert.Equal(p.transform.position.x, cam.position.x, 3);
		Assert.Equal(-10f, cam.position.z, 3);

		// Holding "-" pulls the camera back, making z more negative; "=" brings it closer.
		Engine.HoldKey("-");
		Engine.Frames(30);
		Engine.ReleaseKey("-");
		Assert.True(cam.position.z < -15f);
		float far = cam.position.z;
		Engine.HoldKey("=");
		Engine.Frames(10);
		Engine.ReleaseKey("=");
		Assert.True(cam.position.z > far);

		// Tile 7 of the home holds the console, and the 120 frames let the camera settle on the
		// console view.
		Game.WalkTo(Container.GetStartContainer(), 7);
		Game.Use(120);
		Assert.Equal(MainState.console, Global.mainState);
		Assert.True(Global.cam.consoleViewStatic);
		Assert.Equal(Global.ioNavigator.transform.position + new Vector3(0f, 0f, -2f), cam.position);
		Assert.Equal("consoleScreenTextureGreen", Container.GetStartContainer().transformConsoleScreen.renderer.material.mainTexture.name);

		Engine.Click(Text.Get("GENERIC_BACK"));
		Engine.Frames(2);
		Assert.Equal(p.transform.position.x, cam.position.x, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MusicFollowsThePlace()
	{
		Game.Boot();
		Assert.Equal("musicMenu", MusicClip());

		Player p = Game.Start(Platform.login, GameMode.arcade, "OMEGA5");
		Container home = Container.GetStartContainer();
		Engine.Frames(60);
		Assert.Equal("", MusicClip());
		Assert.True(home.audioHomeContainer.isPlaying);
		Assert.Equal("musicHome", home.audioHomeContainer.clip.name);

		Transform listener = Global.cam.listener;
		// These are the steps of PullLeverAndEnter, split up so that the sound can be checked in
		// the gap between the two walls.
		Game.WalkTo(home, 9);
		Game.Use();
		Engine.Frames(200);
		Container c = Container.containers.Find(o => o.docked);
		Game.WalkTo(c, 1);
		Game.DrillAhead();
		Game.WalkTo(c, 1);
		Engine.Frames(60);
		Assert.Equal("musicSpace", MusicClip());
		Assert.True(listener.GetComponent<AudioLowPassFilter>().enabled);

		// The second wall opens into the container, which swaps space music for a container clip
		// and reverb.
		Game.DrillAhead();
		Game.WalkTo(c, 1);
		Engine.Frames(60);
		Assert.StartsWith("container", MusicClip());
		Assert.False(listener.GetComponent<AudioLowPassFilter>().enabled);
		Assert.Equal(AudioReverbPreset.Stoneroom, listener.GetComponent<AudioReverbFilter>().reverbPreset);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AContainersAmbientSoundsPlayFromSourcesOfTheirOwnThatGo()
	{
		Game.Start(Platform.login, GameMode.arcade, "OMEGA5");
		Game.PullLeverAndEnter();
		GameObject adhoc = null;
		// Waits up to 360 frames, dropping any found source whose last one-shot is not ambient1 so
		// the search goes on.
		for (int i = 0; i < 60 * 6 && adhoc == null; i++)
		{
			Engine.Frame();
			adhoc = GameObject.Find("adhoc audio");
			if (adhoc != null && adhoc.audio.lastOneShot.clip.name != "ambient1") adhoc = null;
		}
		Assert.NotNull(adhoc);
		// Walking to x 0 leaves the container, after which its ambient source is expected to be
		// destroyed.
		Game.WalkTo(0f);
		Engine.Frames(200);
		Assert.True(GameObject.Find("adhoc audio") == null);
		Assert.Empty(Engine.errors);
	}
}
