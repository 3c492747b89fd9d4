/*
 * Results a menu can return; none at zero is the default.
 */
using UnityEngine;

public enum MenuResult {
	none = 0,
	ok = 1,
	cancel = 2,
	yes = 3,
	no = 4
}
