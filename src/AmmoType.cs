/*
 * Kinds of ammunition, with infinite at zero as the default value.
 */
using UnityEngine;

public enum AmmoType {
	infinite = 0,
	bullet = 1,
	shell = 2,
	mine = 3,
	nail = 4
}
