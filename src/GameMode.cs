/*
 * Game modes; arcade is zero and thus the default value.
 */
using UnityEngine;

public enum GameMode {
	arcade = 0,
	tutorial = 10,
	journey = 20
}
