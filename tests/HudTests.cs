using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 4 (HUD), 5 (camera), 6 (music and ambience) and 7 (sound effects), in a running game.
/// </summary>
public class HudTests
{
	/// <summary>
	/// A container as a level would hold it: tiles, content and a theme with its music.
	/// </summary>
	static Container MakeContainer(float x, int w, int h)
	{
		GameObject go = new GameObject("Container");
		go.transform.position = new Vector3(x, 0f, 0f);
		Container c = go.AddComponent<Container>();
		c.width = w;
		c.height = h;
		c.creation.theme.music = new SFX { audioClips = new AudioClip[] { AudioClip.Blank("musicTheme", 30f) }, music = true };
		return c;
	}

	static void Place(Player p, Vector3 pos)
	{
		p.transform.position = pos;
		Engine.Frames(3);
	}

	static string MusicClip()
	{
		AudioSource a = Global.music.audioSourceMusic;
		return a.isPlaying ? a.clip.name : "";
	}

	[Fact]
	public void HudShowsHealthAmmoCapsScoreAndTheDeathMessage()
	{
		Game.Boot();
		foreach (UpgradeMeta u in UpgradesMeta.upgrades.Values)
			if (u.effect == UpgradeEffectMeta.upgrade_menu || u.effect == UpgradeEffectMeta.money0) u.Buy();
		Engine.Click(Text.Get("MENUMAIN_START"));
		Engine.Frames(80);
		Player p = Global.player;
		p.score = 120;
		Engine.Frame();
		string s = Engine.ScreenText();
		Assert.Contains("[texture] life_Texture", s);
		Assert.Contains("[label] -", s);
		Assert.Contains("[texture] iconCap\n[label] :\n[label] 10", s);
		Assert.Contains("[label] Score", s);
		Assert.Contains("[label] 120", s);
		Assert.DoesNotContain("edgeIconHome", s);

		Place(p, new Vector3(-10f, 1f, 0f));
		Assert.Contains("[texture] edgeIconHome", Engine.ScreenText());

		p.life.Damage(1000f, DamageReason.shot);
		Engine.Frame();
		Assert.Equal(MainState.dead, Global.mainState);
		Assert.Contains("[label] You died", Engine.ScreenText());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void HudDrawsTheTutorialChecklistFloatingTextsAndTheLaser()
	{
		Game.Boot();
		Global.gameMode = GameMode.tutorial;
		Engine.Click(Text.Get("MENUMAIN_START"));
		Engine.Frames(80);
		Player p = Global.player;
		Assert.Contains("[label]  Leave the bedroom", Engine.ScreenText());
		Checklist.ActionDone(DoneEvent.home_left_bedroom);
		Engine.Frame();
		Assert.Contains("[label]  Go down to the lower deck", Engine.ScreenText());

		Pickup.PickUp(p, PickupType.credits, 5, null, true);
		Engine.Frame();
		Assert.Contains("[label] +5 caps", Engine.ScreenText());

		GameObject laser = GameObject.Find("ShootTrail");
		Assert.False(laser.renderer.enabled);
		p.SwitchPrimaryWeaponWith(ResourceObject.weapon_sixshooter);
		Upgrades.upgrades.Find(u => u.effect == UpgradeEffect.rotator_laser).Buy();
		Engine.Frames(2);
		Assert.True(laser.renderer.enabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CameraFollowsZoomsAndVisitsTheConsole()
	{
		Player p = Game.Start();
		Transform cam = Global.cam.transform;
		Place(p, new Vector3(6f, 1f, 0f));
		Assert.Equal(6f, cam.position.x, 3);
		Assert.Equal(-10f, cam.position.z, 3);

		Engine.HoldKey("-");
		Engine.Frames(30);
		Engine.ReleaseKey("-");
		Assert.True(cam.position.z < -15f);
		float far = cam.position.z;
		Engine.HoldKey("=");
		Engine.Frames(10);
		Engine.ReleaseKey("=");
		Assert.True(cam.position.z > far);

		GameObject co = new GameObject("Console");
		co.transform.position = new Vector3(9f, 1f, 0f);
		co.AddComponent<Interactive>();
		Console console = co.AddComponent<Console>();
		console.rootMenu = MenuState.console_cargo;
		co.SendMessage("OnInteractivate", p);
		Engine.Frames(120);
		Assert.Equal(MainState.console, Global.mainState);
		Assert.True(Global.cam.consoleViewStatic);
		Assert.Equal(new Vector3(9f, 1f, -2f), cam.position);
		Assert.Equal("consoleScreenTextureGreen", Container.GetStartContainer().transformConsoleScreen.renderer.material.mainTexture.name);

		Console.currentConsole.Close();
		Engine.Frames(2);
		Assert.Equal(6f, cam.position.x, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MusicFollowsThePlaceTheBattleAndDeath()
	{
		Game.Boot();
		Engine.Frames(2);
		Assert.Equal("musicMenu", MusicClip());

		Player p = Game.Start();
		Container home = Container.GetStartContainer();
		Engine.Frames(60);
		Assert.Equal("", MusicClip());
		Assert.True(home.audioHomeContainer.isPlaying);
		Assert.Equal("musicHome", home.audioHomeContainer.clip.name);

		Transform listener = Global.cam.listener;
		Place(p, new Vector3(-10f, 1f, 0f));
		Engine.Frames(60);
		Assert.Equal("musicSpace", MusicClip());
		Assert.True(listener.GetComponent<AudioLowPassFilter>().enabled);

		Container c = MakeContainer(100f, 8, 8);
		Place(p, new Vector3(104f, 2f, 0f));
		Engine.Frames(60);
		Assert.Equal("musicTheme", MusicClip());
		Assert.False(listener.GetComponent<AudioLowPassFilter>().enabled);
		Assert.Equal(AudioReverbPreset.Hangar, listener.GetComponent<AudioReverbFilter>().reverbPreset);

		Enemy e = new GameObject("mutant").AddComponent<Enemy>();
		e.transform.parent = c.content.transform;
		e.transform.position = new Vector3(108f, 2f, 0f);
		e.credits = 2f;
		Engine.Frames(70);
		Assert.False(Global.music.audioSourceBattle0.isPlaying);
		e.isGoingToPlayer = true;
		Engine.Frames(70);
		Assert.True(Global.music.audioSourceBattle0.isPlaying);
		Assert.False(Global.music.audioSourceBattle1.isPlaying);

		p.life.Damage(1000f, DamageReason.shot);
		Engine.Frames(40);
		Assert.Equal("musicDeath", MusicClip());
		Assert.False(Global.music.audioSourceBattle0.isPlaying);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SoundsVaryInVolumeAndPitchAreLimitedPerGroupAndAdHocSourcesGo()
	{
		Player p = Game.Start();
		AudioClip step = AudioClip.Blank("step", 1f);
		SFX sfx = new SFX { audioClips = new AudioClip[] { step }, volume = 0.8f, volumeVar = 0.2f, pitch = 1f, pitchVar = 0.3f };
		AudioSource a = p.audio;
		float lowPitch = 2f, highPitch = 0f;
		for (int i = 0; i < 20; i++)
		{
			Assert.Same(step, Audio.PlaySFX(a, sfx));
			float v = a.lastOneShot.volumeScale / 0.75f;
			Assert.InRange(v, 0.6f - 1e-4f, 1f + 1e-4f);
			Assert.InRange(a.pitch, 0.7f, 1.3f);
			lowPitch = Mathf.Min(lowPitch, a.pitch);
			highPitch = Mathf.Max(highPitch, a.pitch);
		}
		Assert.True(highPitch - lowPitch > 0.2f);

		int played = 0;
		for (int i = 0; i < 15; i++) if (Audio.PlaySFX(a, sfx, AudioGroup.enemy_footsteps) != null) played++;
		Assert.Equal(11, played);
		Engine.Frames(70);
		Assert.NotNull(Audio.PlaySFX(a, sfx, AudioGroup.enemy_footsteps));

		Container c = MakeContainer(100f, 5, 5);
		AmbientSound drip = new AmbientSound { sfx = new SFX { audioClips = new AudioClip[] { AudioClip.Blank("drip", 2f) } }, delay_from = 1f, delay_to = 1f };
		c.creation.theme.ambientSounds = new AmbientSound[] { drip };
		Place(p, new Vector3(103f, 2f, 0f));
		Engine.Frames(70);
		GameObject adhoc = GameObject.Find("adhoc audio");
		Assert.NotNull(adhoc);
		Assert.Equal("drip", adhoc.audio.lastOneShot.clip.name);
		Engine.Frames(200);
		Assert.True(adhoc == null);
		Assert.Empty(Engine.errors);
	}
}
