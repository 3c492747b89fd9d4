/*
 * Top-level game states numbered 0 to 9, none at zero.
 */
using UnityEngine;

public enum MainState {
	none = 0,
	menu = 1,
	game = 2,
	backmenu = 3,
	console = 4,
	game_starting = 5,
	dead = 6,
	tutorial_end = 7,
	postgame = 8,
	home = 9
}
