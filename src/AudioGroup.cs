/*
 * Audio groups; max is one past the last group and equals their count.
 */
using UnityEngine;

public enum AudioGroup {
	none = 0,
	enemy_idle = 1,
	enemy_idle_enraged = 2,
	enemy_footsteps = 3,
	max = 4
}
