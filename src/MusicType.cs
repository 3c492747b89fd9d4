/*
 * Music tracks by situation, spaced by ten, none at zero.
 */
using UnityEngine;

public enum MusicType {
	none = 0,
	menu = 10,
	container = 20,
	space = 30,
	wormhole = 40,
	death = 50,
	home = 60,
	ending = 70,
	ending_done = 80
}
