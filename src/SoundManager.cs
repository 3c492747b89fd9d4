/*
 * Limits how many sounds of one audio group overlap. Each of the four groups keeps a list of
 * remaining play times. Init must be called before MayPlay.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager {
	private static List<float>[] curPlaying;
	private static float[] timePrev;
	private static float lastCheck;

	public static void Init() {
		curPlaying = new List<float>[4];
		timePrev = new float[4];
		for (int i = 0; i < 4; i++) {
			curPlaying[i] = new List<float>();
			timePrev[i] = 0;
		}
	}
	public static void Outit() {
		for (int i = 0; i < 4; i++) {
			curPlaying[i].Clear();
		}
	}
	
	public static bool MayPlay(AudioClip clip, AudioGroup grp) {
		int group = (int)grp;
		List<float> curGrp = curPlaying[group];
		
		// The time since this group's last check is subtracted from each entry. With entries [2.0,
		// 0.5] and 1 s elapsed, only 1.0 is left.
		float deltatime = Time.time - timePrev[group];
		
		// Remove old sounds
		for (int i = curGrp.Count-1; i >= 0; i--) {
			if (curGrp[i] < deltatime) curGrp.RemoveAt(i);
			else curGrp[i] -= deltatime;
		}
		
		timePrev[group] = Time.time;
		
		// Check sounds
		int maxSame = 10;
		switch (grp) {
			case AudioGroup.enemy_idle: maxSame = 10; break;
			case AudioGroup.enemy_idle_enraged: maxSame = 10; break;
			case AudioGroup.enemy_footsteps: maxSame = 10; break;
		}
		
		// The limit is 10 for every group; a clip is refused once more than that are still
		// counted, otherwise its length is recorded.
		if (curGrp.Count > maxSame) return false;
		
		curGrp.Add(clip.length);
		
		return true;
	}
}
