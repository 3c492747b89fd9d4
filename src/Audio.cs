using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Audio {
	public static AudioClip PlaySFX(AudioSource audio, SFX sfx, AudioGroup grp) { return Audio.PlaySFX(audio, sfx, false, false, grp); }
	public static AudioClip PlaySFX(AudioSource audio, SFX sfx) { return Audio.PlaySFX(audio, sfx, false, false, AudioGroup.none); }
	public static AudioClip PlaySFX(AudioSource audio, SFX sfx, bool looping) { return Audio.PlaySFX(audio, sfx, looping, false, AudioGroup.none); }
	public static AudioClip PlaySFX(AudioSource audio, SFX sfx, bool looping, bool force_set_clip) { return Audio.PlaySFX(audio, sfx, looping, force_set_clip, AudioGroup.none); }
	
	// responsible for playing sfx on an audiosource that is attached to a game object (so is in 3d)
	public static AudioClip PlaySFX(AudioSource audio, SFX sfx, bool looping, bool force_set_clip, AudioGroup grp) {
		// Returns the clip that was played, or null when nothing plays: null source or sfx, no
		// clips, group limit reached, or volume at or below zero.
		if (audio == null || sfx == null) return null;
		if (sfx.audioClips.Length == 0) return null;
		
		AudioClip clip;
		if (sfx.audioClips.Length == 1) clip = sfx.audioClips[0];
		else clip = sfx.audioClips[Rnd.Range(0, sfx.audioClips.Length)];
		
		if (grp != AudioGroup.none) {
			if (!SoundManager.MayPlay(clip, grp)) return null;
		}
		
		float volume;
		// The volume is picked within volume ± volumeVar; for example 0.8 with 0.3 gives 0.5 to
		// 1.1.
		if (sfx.volumeVar == 0) volume = sfx.volume;
		else volume = Rnd.Range(sfx.volume - sfx.volumeVar, sfx.volume + sfx.volumeVar);
		// This check comes before the options scaling, so a zero options volume still plays, only
		// at volume 0.
		if (volume <= 0f) return null;
		
		// Options volumes are scaled to 75%: with the option at 1 and sfx volume 1, the result is
		// 0.75.
		if (sfx.music) volume *= Global.optionsVolumeMusic * 0.75f;
		else volume *= Global.optionsVolumeSound * 0.75f;
		
		// Pitch is set on the source itself, so it also affects one-shots still playing on that
		// source.
		if (sfx.pitchVar == 0) audio.pitch = sfx.pitch;
		else audio.pitch = Rnd.Range(sfx.pitch - sfx.pitchVar, sfx.pitch + sfx.pitchVar);
		
		if (looping || sfx.music || force_set_clip) {
			// this 3d audiosource will have it's clip set, it will then be played for duration of 'clip'...
			// 1 bug: if we try to play the same annual sound twice, while both could or should play at the same time, the first annual sound will be cut off
			audio.clip = clip;
			audio.loop = looping; // I dont see why we have to set looping every call, but it seems to be necessary
			audio.volume = volume;
			audio.Play();
		} else {
			// PlayOneShot is also scaled by the source volume, so the source is reset to 1 and the
			// per-play volume is passed instead.
			audio.volume = 1;
			// play the sound not as clip, using volume
			audio.PlayOneShot(clip, volume);
		}
		
		return clip;
	}
	
	
	
	//SINGLE
	public static AudioSource PlaySFX(SFX sfx) { return Audio.PlaySFX(sfx, ((UnityEngine.Component)Global.camera).transform.position, 0f, 0f, false, false); }
	/// <summary>
	/// Without a position the sound plays 2D at the camera; with one it plays 3D there.
	/// </summary>
	public static AudioSource PlaySFX(SFX sfx, Vector3 pos) { return Audio.PlaySFX(sfx, pos, 0f, 0f, true, false); }
	public static AudioSource PlaySFX(SFX sfx, Vector3 pos, bool looping) { return Audio.PlaySFX(sfx, pos, 0f, 0f, true, looping); }
	public static AudioSource PlaySFX(SFX sfx, Vector3 pos, float min_dist, float max_dist) { return Audio.PlaySFX(sfx, pos, min_dist, max_dist, true, false); }
	public static AudioSource PlaySFX(SFX sfx, Vector3 pos, float min_dist, float max_dist, bool use_3d) { return Audio.PlaySFX(sfx, pos, min_dist, max_dist, use_3d, false); }
	// play a sound at a certain 3d world location
	public static AudioSource PlaySFX(SFX sfx, Vector3 pos, float min_dist, float max_dist, bool use_3d, bool looping) {
		// sfx must not be null here; an empty clip list returns before any object is created.
		if (sfx.audioClips.Length == 0) return null;
		
		// create a dummy game object, with an 3d audiosource component attached, with 3d sound settings...
		GameObject go = new GameObject("adhoc audio");
		go.transform.position = pos;
		
		AudioSource audio = go.AddComponent<AudioSource>();
		audio.panLevel = use_3d ? 0.75f : 0f; // 1 = 3d, 0 = 2d, could lerp, but this is a hard setting
		audio.rolloffMode = AudioRolloffMode.Logarithmic;
		audio.dopplerLevel = 0;
		
		// Zero means the default: 4 for the minimum and 25 for the maximum distance.
		if (min_dist == 0) min_dist = 4f;
		audio.minDistance = min_dist;
		
		if (max_dist == 0) max_dist = 25f;
		audio.maxDistance = max_dist;
		
		AudioClip clip = PlaySFX(audio, sfx, looping);
		
		// Looping sources are never destroyed here, so the caller owns them. One-shots live 1.5
		// times the clip length (a 2 s clip gives 3 s), and a failed play is removed after 0.1 s.
		if (!looping) {
			if (clip == null) GameObject.Destroy(go, 0.1f);
			else GameObject.Destroy(go, clip.length * 1.5f);
		}
		
		return audio;
	}
	
	/// <summary>
	/// Runs as a coroutine on Global.global0, so the delayed play is lost if that object is
	/// disabled or destroyed first.
	/// </summary>
	public static void PlaySFXDelayed(float delay, AudioSource audio, SFX sfx) {
		Global.global0.StartCoroutine(CPlaySFXDelayed(delay, audio, sfx));
	}
	private static IEnumerator CPlaySFXDelayed(float delay, AudioSource audio, SFX sfx) {
		yield return new WaitForSeconds(delay);
		PlaySFX(audio, sfx);
	}
	
	
	
	/// <summary>
	/// Inside a container only reverb runs; in open space (c null) only lowpass and echo run. The
	/// silent space option mutes everything outside containers.
	/// </summary>
	public static void SetEnv(Container c) {
		Transform audiolistener = Global.cam.listener;
		AudioLowPassFilter as_lowpass = audiolistener.GetComponent<AudioLowPassFilter>();
		AudioEchoFilter as_echo = audiolistener.GetComponent<AudioEchoFilter>();
		AudioReverbFilter as_reverb = audiolistener.GetComponent<AudioReverbFilter>();
		
		if (as_lowpass) as_lowpass.enabled = (c == null);
		if (as_echo) as_echo.enabled = (c == null);
		if (as_reverb) as_reverb.enabled = (c != null);
		
		if (c != null) {
			// Home is always Off; otherwise 8x8 gets Hangar, 7x3 and 3x10 get Off, and 5x5 gets
			// Stoneroom.
			if (c.type == ContainerType.home) as_reverb.reverbPreset = AudioReverbPreset.Off;
			else if (c.width > 6 && c.height > 6) as_reverb.reverbPreset = AudioReverbPreset.Hangar;
			else if (c.width < 4 || c.height < 4) as_reverb.reverbPreset = AudioReverbPreset.Off;
			else as_reverb.reverbPreset = AudioReverbPreset.Stoneroom;
		}
		
		AudioListener.volume = (Global.optionsSilentSpace && c == null) ? 0f : 1f;
	}
	/// <summary>
	/// Re-enables the listener and turns all three filters off, leaving AudioListener.volume
	/// unchanged.
	/// </summary>
	public static void SetEnv() {
		Transform audiolistener = Global.cam.listener;
		(audiolistener.GetComponent<AudioListener>()).enabled = true;
		AudioLowPassFilter as_lowpass = audiolistener.GetComponent<AudioLowPassFilter>();
		AudioEchoFilter as_echo = audiolistener.GetComponent<AudioEchoFilter>();
		AudioReverbFilter as_reverb = audiolistener.GetComponent<AudioReverbFilter>();
		
		if (as_lowpass) as_lowpass.enabled = false;
		if (as_echo) as_echo.enabled = false;
		if (as_reverb) as_reverb.enabled = false;
	}
}
