using UnityEngine;

/// <summary>
/// max, 17, equals the number of entries before it.
/// </summary>
public enum Key {
	none = 0,
	left = 1,
	right = 2,
	up = 3,
	down = 4,
	jump = 5,
	shoot = 6,
	tool = 7, // tool could be a drill or a torch or a hose depending on circumstance
	use = 8,
	weapon_switch = 9,
	reload = 10,
	zoom_in = 11,
	zoom_out = 12,
	fuckyou = 13,
	menu_open = 14,
	menu_select = 15,
	menu_back = 16,
	max = 17
}
