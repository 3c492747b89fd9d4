/*
 * Console display modes: normal, distortion and black, spaced by ten.
 */
using UnityEngine;

public enum ConsoleScreen {

	normal				= 00,
	distortion			= 10,
	black				= 20
}
