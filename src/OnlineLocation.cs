/*
 * Online display locations, none at zero.
 */
using UnityEngine;

public enum OnlineLocation {
	none = 0,
	main_menu_big = 1,
	main_menu_small = 2,
	at_block = 3
}
