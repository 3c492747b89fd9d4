/*
 * Describes a sound as a set of clips, a base volume and pitch each with a random spread, and a
 * music flag. The copy constructor copies the clip array into a new array. The preselect
 * constructor keeps only one clip, or null if the index is out of range.
 */
using UnityEngine;

[System.Serializable]
public class SFX {
	public AudioClip[] audioClips;
	public float volume = 1;
	public float volumeVar = 0;
	public float pitch = 1;
	public float pitchVar = 0;
	public bool music = false;
	
	public SFX() {
	}
	
	public SFX(SFX sfx) {
		audioClips = new AudioClip[sfx.audioClips.Length];
		for (int i = 0; i < sfx.audioClips.Length; i++) {
			audioClips[i] = sfx.audioClips[i];
		}
		volume = sfx.volume;
		volumeVar = sfx.volumeVar;
		pitch = sfx.pitch;
		pitchVar = sfx.pitchVar;
		music = sfx.music;
	}
	
	public SFX(SFX sfx, int preselect) {
		audioClips = new AudioClip[1];
		if (preselect < sfx.audioClips.Length && preselect >= 0) {
			audioClips[0] = sfx.audioClips[preselect];
		}
		else {
			audioClips[0] = null;
		}
		volume = sfx.volume;
		volumeVar = sfx.volumeVar;
		pitch = sfx.pitch;
		pitchVar = sfx.pitchVar;
		music = sfx.music;
	}
}
