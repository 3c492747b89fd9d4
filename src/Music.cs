/*
 * Chooses and crossfades the game's music from static state shared by every caller. UpdateMusic
 * maps menu, game and home state to a MusicType, SetMusic fills the pending target fields and
 * restarts the CFadeToMusic coroutine, and the coroutine fades the single music source out and the
 * target in. Update turns nearby enemies and player health into a stress value, which ducks
 * container music and decides which of three battle layers restart each time layer 0 wraps. Update
 * also plays timed ambient sounds for the current container theme. Init must run first, because
 * every other method uses the static audio sources it assigns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Music : MonoBehaviour
{
	// Settings

	public AudioSource audioSourceMusic;

	/// <summary>
	/// Layer sources; index i pairs with stressNeededForBattleLayer[i] and with new SFX(curBattle,
	/// i).
	/// </summary>
	public AudioSource audioSourceBattle0, audioSourceBattle1, audioSourceBattle2;

	public SFX musicBattleLoopA, musicBattleLoopB;
	public SFX musicBattleIntro, musicBattleOutro;
	public SFX musicMenu, musicSpace, musicDeath, musicWormhole, musicHome, musicHomeXmas,
		musicMenuDrone, musicMenuDroneXmas, musicContainerTreasure,
		musicSectorPass, musicSectorPassBattle, musicEnding;
	

	/// <summary>
	/// Update reads entries 0 to 2, so this needs at least three. Layer i plays while stress is
	/// above entry i, and entry 0 also switches the sector pass battle variant.
	/// </summary>
	public float[] stressNeededForBattleLayer;


	// Implementation

	private static float mVolume = 0f;

	/// <summary>
	/// Advanced by 1 on each stress update, so after a long gap it runs once per frame until it
	/// catches up with Time.time.
	/// </summary>
	private static float nextDynamicTime = 0f;
	/// <summary>
	/// Writers should go through the stress property, so that volume and battle-layer restarts
	/// follow.
	/// </summary>
	public static float mStress = 0f;
	/// <summary>
	/// Stress before the sector pass override; always 0 to 1.
	/// </summary>
	private static float baseStress;

	private static AudioSource audioMusic;
	private static AudioSource[] audioBattle = new AudioSource[3];
	private static AudioSource audioMenuDrone;

	/// <summary>
	/// Layer 0's timeSamples from the previous frame; a smaller value marks a loop wrap.
	/// int.MaxValue forces a restart on the next Update.
	/// </summary>
	private static int prevBattleAudioTime;

	/// <summary>
	/// Set only by CFadeToMusic, after the fade-out, so volume updates during a fade-out still use
	/// the old track.
	/// </summary>
	private static SFX curMusic;
	private static SFX curBattle;
	
	/// <summary>
	/// True only for container music with a clip found; it enables BattleDuck in CalcMusicVolume.
	/// </summary>
	private static bool dronePlaying;

	/// <summary>
	/// Layers started at the last wrap; layers below this count get an outro when they stop.
	/// </summary>
	private static int nBattleLayersPlaying;

	private static bool sectorPassBattlePlaying;

	private static MusicType curMusicType;
	private static Container curMusicContainer;

	/// <summary>
	/// Written by SetMusic and read by CFadeToMusic.
	/// </summary>
	private static SFX targetMusic;
	private static bool targetMusicLoop;
	private static float targetMusicFadeOutDur, targetMusicFadeInDur;
	private static bool targetMusicWaitUntilDone;
	private static float targetMusicAudioTime;


	private static Theme ambientsTheme;
	private static float[] ambientsNext;
	private static Bounds2 ambientsBounds;


	/// <summary>
	/// Merges the xmas clips in front of the regular home clips, in place, on musicHome.
	/// </summary>
	public void Init()
	{
		audioMusic = audioSourceMusic;
		audioMusic.loop = true;

		audioBattle[0] = audioSourceBattle0;
		audioBattle[1] = audioSourceBattle1;
		audioBattle[2] = audioSourceBattle2;

		stress = 0f;

		AmbientsStop();

		if(Global.xmas)
		{
			List<AudioClip> l = new List<AudioClip>();
			foreach(AudioClip c in musicHomeXmas.audioClips) l.Add(c);
			foreach(AudioClip c in musicHome.audioClips) l.Add(c);
			musicHome.audioClips = l.ToArray();
		}
	}

	/// <summary>
	/// Reapplies the music options to all sources; PlayHomeMusic may also start the home track if
	/// it is not playing.
	/// </summary>
	public static void UpdateVolume()
	{
		if(curMusic != null) audioMusic.volume = CalcMusicVolume(curMusic);

		if(curBattle != null)
		{
			for(int i=0; i<3; i++) audioBattle[i].volume = curBattle.volume * Global.optionsVolumeMusic;
		}
		
		PlayHomeMusic();
		
		if(Global.menu.drone != null) Global.menu.drone.volume = Global.optionsVolumeMusic;
	}

	/// <summary>
	/// Ending music follows the sound option even when flagged as music. Example: volume 0.8, music
	/// option 0.5, drone on, stress 0.4 gives a duck of 0.6, so 0.8*0.5*0.6 = 0.24.
	/// </summary>
	private static float CalcMusicVolume(SFX sfx)
	{
		float vol = sfx.volume;

		if(sfx.music && curMusicType != MusicType.ending)
			vol *= Global.optionsVolumeMusic;
		else
			vol *= Global.optionsVolumeSound;

		if(dronePlaying) vol *= BattleDuck();

		return vol;
	}

	private static float BattleDuck()
	{
		// 1.0 = full volume
		// 0.2 = full duck
		const float ducking = 0.2f;
		
		// 0 = no level 1 battle
		// 1 = level 1 battle
		float intensity = Mathf.Clamp01((1.3f - (stress*2f)));

		// Stress up to 0.15 gives 1.0 and stress from 0.65 up gives 0.2; 0.4 gives 0.2 + 0.8*0.5 =
		// 0.6.
		return ducking + ((1f-ducking) * intensity);
	}

	public static float stress
	{
		get { return mStress; }
		set {
			if(mStress == value) return;
			mStress = value;
			// With layer 0 silent its timeSamples no longer shrink, so Update would never see a
			// wrap; this forces one so the layers start at once.
			if(!audioBattle[0].isPlaying && value > Global.music.stressNeededForBattleLayer[0])
				prevBattleAudioTime = int.MaxValue;
			if(curMusic != null) audioMusic.volume = CalcMusicVolume(curMusic);
		}
	}


	public static void PlayHomeMusic()
	{
		Container c = Container.GetStartContainer();

		if(c != null && c.audioHomeContainer != null)
			PlayHomeMusic(c.audioHomeContainer, false);
	}

	/// <summary>
	/// A playing home track only gets its volume refreshed, tripled while the player is outside
	/// every container. A silent one is started, with clip variant 0 at game start.
	/// </summary>
	public static void PlayHomeMusic(AudioSource audio, bool game_start)
	{
		if(audio.isPlaying)
		{
			audio.volume = Global.music.musicHome.volume * Global.optionsVolumeMusic;
			if(Global.player != null && Global.player.containerObject.container == null)
				audio.volume *= 3f;
		}else{
			if(game_start)
				Audio.PlaySFX(audio, new SFX(Global.music.musicHome, 0), false);
			else
				Audio.PlaySFX(audio, Global.music.musicHome, false);
		}
		
		// Radio off mutes after either branch, so a freshly started track is silent too.
		if(Global.player != null && !Global.player.radio) audio.volume = 0f;
	}



	private static void SetMusic(MusicType music_type)
	{
		SetMusic(music_type, null);
	}

	private static void SetMusic(MusicType music_type, Container c)
	{
		// Lets UpdateMusic call this repeatedly without restarting the fade.
		if(curMusicType == music_type && curMusicContainer == c) return;

		Music m = Global.music;

		// A coroutine started by name can only be stopped by name, so this pairs with the
		// StartCoroutine call below.
		m.StopCoroutine("CFadeToMusic");

		if(Global.logMusic) Debug.Log("Set music "+music_type+"  (container "+(c == null ? "NULL" : c.name)+")");

		// Defaults that each case below overrides.
		dronePlaying = false;
		targetMusicLoop = true;
		targetMusic = null;
		targetMusicFadeOutDur = 0.5f;
		targetMusicFadeInDur = 0.5f;
		targetMusicWaitUntilDone = false;
		targetMusicAudioTime = 0f;

		switch(music_type)
		{
		case MusicType.none: break;
		case MusicType.home: break;
		case MusicType.menu:
			// After death, menu music waits for the death track to end, unless the main state is
			// already the menu.
			targetMusicWaitUntilDone = curMusicType == MusicType.death && Global.mainState != MainState.menu;
			targetMusic = m.musicMenu;
			targetMusicFadeInDur = 0f;
			break;
		case MusicType.ending:
			targetMusic = m.musicEnding;
			targetMusicFadeInDur = 0f;
			targetMusicLoop = false;
			break;
		case MusicType.ending_done:
			targetMusicWaitUntilDone = true;
			targetMusicFadeInDur = 15f;
			int ix = Rnd.Range(0, m.musicSpace.audioClips.Length);
			targetMusic = new SFX(m.musicSpace, ix);
			break;
		case MusicType.container:
			SFX sfx = c.creation.theme.music;
			if(c.type == ContainerType.sector_pass)
				sfx = Global.music.musicSectorPass;
			else if(c.type == ContainerType.treasure)
				sfx = Global.music.musicContainerTreasure;
			
			if(sfx != null)
			{
				// Example: 4 clips and musicValue 0.6 give clip 2.
				int i = Mathf.FloorToInt(c.musicValue * sfx.audioClips.Length);
				targetMusic = new SFX(sfx, i);
				// Starts at the game clock modulo clip length, e.g. length 120 at time 250 starts
				// at 10.
				targetMusicAudioTime = (Time.time % targetMusic.audioClips[0].length);
				dronePlaying = true;
			}
			break;
		case MusicType.space:
			if(m.musicSpace != null)
			{
				int i = Rnd.Range(0, m.musicSpace.audioClips.Length);
				targetMusic = new SFX(m.musicSpace, i);
				targetMusicAudioTime = (Time.time % targetMusic.audioClips[0].length);
			}
			break;
		case MusicType.wormhole:
			targetMusic = m.musicWormhole;
			targetMusicFadeInDur = 0f;
			break;
		case MusicType.death:
			targetMusic = m.musicDeath;
			targetMusicFadeInDur = 0f;
			targetMusicLoop = false;
			Container sc = Container.GetStartContainer();
			// Clearing the reference makes PlayHomeMusic skip the home track from here on.
			if(sc != null && sc.audioHomeContainer != null) { sc.audioHomeContainer.Stop(); sc.audioHomeContainer = null; }
			break;
		}

		if(music_type == MusicType.container || music_type == MusicType.home)
		{
			AmbientsStart(c);
		}else{
			AmbientsStop();
		}

		// While waiting, the old type stays, so a later call with this type is not skipped by the
		// early return.
		if(!targetMusicWaitUntilDone) curMusicType = music_type;
		curMusicContainer = c;
		m.StartCoroutine("CFadeToMusic");
	}


	/// <summary>
	/// Waits out the old track if asked, fades it linearly to zero over targetMusicFadeOutDur, then
	/// starts curMusic at volume 0 and raises it linearly to the volume computed at its start. Each
	/// step takes one frame.
	/// </summary>
	private IEnumerator CFadeToMusic()
	{
		if(targetMusicWaitUntilDone)
		{
			while(audioMusic.isPlaying) yield return 0;
		}

		if(audioMusic.isPlaying)
		{
			float vol = audioMusic.volume;
			if(targetMusicFadeOutDur > 0f)
			{
				float f = 1f;
				while(f > 0f)
				{
					audioMusic.volume = vol * f;
					yield return 0;
					f -= Time.deltaTime / targetMusicFadeOutDur;
				}
			}
		}

		curMusic = targetMusic;

		// A null target (none or home) leaves the music source silent.
		if(curMusic == null)
		{
			audioMusic.Stop();
			audioMusic.clip = null;
		}else{
			audioMusic.volume = 0f;
			Audio.PlaySFX(audioMusic, curMusic, targetMusicLoop);
			// Set after starting the clip, so playback begins at targetMusicAudioTime.
			audioMusic.time = targetMusicAudioTime;
			
			float vol = CalcMusicVolume(curMusic);
			if(targetMusicFadeInDur > 0f)
			{
				float f = 0f;
				while(f < 1f)
				{
					audioMusic.volume = vol * f;
					yield return 0;
					f += Time.deltaTime / targetMusicFadeInDur;
				}
			}
			audioMusic.volume = vol;
		}
	}





	private void Update()
	{
		// Outside the game the battle layers are stopped once, and curBattle is cleared.
		if(Global.player == null || Global.mainState != MainState.game)
		{
			if(curBattle != null)
			{
				for(int i=0; i<3; i++) audioBattle[i].Stop();
				curBattle = null;
			}
			return;
		}
			
		Container c = Global.player.containerObject.container;
		

		if(Time.time > nextDynamicTime)
		{
			Life life = Global.player.GetComponent<Life>();
			Vector3 pos = Global.player.transform.position;

			if(Global.mainState != MainState.game)
			{
				baseStress = 0f;
			}else{
				// Enemies heading for the player add their credits within 16 units and half within
				// 32; each SpaceEnemy adds 1.
				float nearby_enemies = 0f;
				if(c != null)
				{
					float near_dist = 16f;
					
					Enemy[] enemies = c.content.GetComponentsInChildren<Enemy>();
					foreach(Enemy e in enemies)
					{
						float sqd = (e.transform.position - pos).sqrMagnitude;

						if(e.isGoingToPlayer)
						{
							if(sqd < near_dist*near_dist) nearby_enemies += e.credits;
							else if(sqd < (near_dist*near_dist*4f)) nearby_enemies += (e.credits*0.5f);
						}
					}
				}
				nearby_enemies += Global.space.GetComponentsInChildren<SpaceEnemy>().Length;

				// Low health: any nearby enemy gives 1, else 1 - hp/regenChunk (hp 25 of 100 gives
				// 0.75). Otherwise nearby/8, so 4 credits give 0.5.
				if(life.hp < life.regenChunk)
				{
					if(nearby_enemies > 0f)
						baseStress = 1f;
					else
						baseStress = Mathf.Clamp01(1f - (life.hp / life.regenChunk));
				}else{
					baseStress = Mathf.Clamp01(nearby_enemies / 8f);
				}
			}

			// A sector pass silences the battle layers, while baseStress still picks its battle
			// variant below.
			if(c != null && c.type == ContainerType.sector_pass)
			{
				stress = 0f;
			}else{
				stress = baseStress;
				stress = Mathf.Clamp01(stress);
			}

			PlayHomeMusic();

			nextDynamicTime++;
		}



		// Update battle / pause music

		bool pauseMusic = c != null && c.type == ContainerType.sector_pass;
		if(pauseMusic)
		{
			bool enoughStressForBattleLayer = baseStress > stressNeededForBattleLayer[0];
			if(enoughStressForBattleLayer != sectorPassBattlePlaying)
			{
				// We need to switch between the pause music and the battle variation
				// of the pause music. We do this by swapping the audio clip but keeping
				// the playback position.
				int ts = audioMusic.timeSamples;
				SFX m;
				if(enoughStressForBattleLayer) m = musicSectorPassBattle; else m = musicSectorPass;
				Audio.PlaySFX(audioMusic, m, true);
				audioMusic.volume = CalcMusicVolume(m);
				audioMusic.timeSamples = ts;
				sectorPassBattlePlaying = enoughStressForBattleLayer;
			}
		}


		// Update battle layers
		int ats = audioBattle[0].timeSamples;
		// Example: 1,000,000 last frame and 200 now means layer 0 looped, so the layers are chosen
		// again in step with it.
		if(ats < prevBattleAudioTime)
		{
			if(Rnd.value < 0.5f) curBattle = Global.music.musicBattleLoopA;
			else curBattle = Global.music.musicBattleLoopB;

			int prevPlaying = nBattleLayersPlaying;
			nBattleLayersPlaying = 0;

			for(int i=0; i<3; i++)
			{
				bool wasActive = prevPlaying > i;
				// Layers play only above their threshold and only with none, home, container or
				// space music.
				if(stress > stressNeededForBattleLayer[i] &&
					(	curMusicType == MusicType.none ||
						curMusicType == MusicType.home ||
						curMusicType == MusicType.container ||
						curMusicType == MusicType.space))
				{
					SFX sfx = new SFX(curBattle, i);
					// Only layer 0 loops; the others play once and are chosen again at its next
					// wrap, aligned to its sample position.
					Audio.PlaySFX(audioBattle[i], sfx, i == 0);
					audioBattle[i].timeSamples = ats;
					nBattleLayersPlaying++;
				}else{
					if(wasActive)
					{
						SFX sfx = new SFX(Global.music.musicBattleOutro, i);
						Audio.PlaySFX(audioBattle[i], sfx);
					}
				}
			}

			UpdateVolume();
		}
		prevBattleAudioTime = ats;


		// Ambients
		for(int i=0; i<ambientsNext.Length; i++)
		{
			// Each ambient sound keeps its own timer and plays at a random point inside the
			// container bounds.
			if(Time.time > ambientsNext[i])
			{
				Vector3 pos = (Vector3)ambientsBounds.GetRandomPoint();
				Audio.PlaySFX(ambientsTheme.ambientSounds[i].sfx, pos);
				AmbientsNext(i);
			}
		}
	}





	/// <summary>
	/// Checks in priority order: main or worlds menu, then game (wormhole, open space, home
	/// container, other container), death, game start, then the home sub-states.
	/// </summary>
	public static void UpdateMusic()
	{
		if(Global.menu.state == MenuState.main || Global.menu.state == MenuState.worlds)
		{
			SetMusic(MusicType.menu);
		}else if(Global.mainState == MainState.game)
		{
			if(Global.wormholeActive)
			{
				SetMusic(MusicType.wormhole);
			}else{
				Container c = Global.player.containerObject.container;
				if(c == null)
					SetMusic(MusicType.space);
				else if(c == Container.GetStartContainer())
					SetMusic(MusicType.home, c);
				else
					SetMusic(MusicType.container, c);
			}
		}else if(Global.mainState == MainState.dead)
		{
			SetMusic(MusicType.death);
		}else if(Global.mainState == MainState.game_starting)
		{
			SetMusic(MusicType.none);
		}else if(Global.mainState == MainState.home)
		{
			if(Home.fromMainMenu)		SetMusic(MusicType.space);
			else if(Home.traveling)		SetMusic(MusicType.none);
			else if(Home.finished)		SetMusic(MusicType.ending_done);
			else						SetMusic(MusicType.ending);
		}
	}






	/// <summary>
	/// A theme without ambient sounds falls back to AmbientsStop, leaving the Update loop empty.
	/// </summary>
	private static void AmbientsStart(Container c)
	{
		ambientsTheme = c.creation.theme;
		ambientsBounds = c.GetBounds();
		if(ambientsTheme.ambientSounds == null) { AmbientsStop(); return; }
		ambientsNext = new float[ambientsTheme.ambientSounds.Length];
		for(int i=0; i<ambientsNext.Length; i++) AmbientsNext(i);
	}

	private static void AmbientsNext(int i)
	{
		float from = ambientsTheme.ambientSounds[i].delay_from;
		float to = ambientsTheme.ambientSounds[i].delay_to;
		// Example: delay_from 5 and delay_to 10 schedule the next play 5 to 10 seconds from now.
		ambientsNext[i] = Time.time + Rnd.Range(from, to);
	}

	private static void AmbientsStop()
	{
		ambientsTheme = null;
		// An empty array keeps Update's ambient loop from touching the null theme.
		ambientsNext = new float[0];
	}




	
}
