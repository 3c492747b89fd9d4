/*
 * Bit flags for character contact sides; powers of two let several be combined with OR.
 */
using UnityEngine;

public enum CharCollisionFlags {
	None = 0,
	Above = 1,
	Below = 2,
	Left = 4,
	Right = 8,
	OnHead = 16
}
