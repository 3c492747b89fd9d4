using UnityEngine;

/// <summary>
/// How the player aims: with the mouse cursor, or with the cursor keys around the aim source.
/// </summary>
public enum AimType {
	cursor_keys = 0,
	mouse = 1
}
