/*
 * States of arcade play with spaced integer values; start, at zero, is the default value of an
 * unset field.
 */
using UnityEngine;

/// <summary>
/// Arcade state.
/// </summary>
public enum ArcadeState
{
	start = 0,
	new_wave = 10,
	exploring = 15,
	wormhole = 20,
	magnet_off = 21,
	float_away = 30,
	reset = 40,
	done = 80,
	wait_start = 90,
}
