/*
 * Language choices with en at zero as the default and max at 6, the number of languages.
 */
using UnityEngine;

public enum Language {
	en = 0,
	fr = 1,
	it = 2,
	ge = 3,
	sp = 4,
	ru = 5,
	max = 6
}
