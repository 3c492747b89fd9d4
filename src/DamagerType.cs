/*
 * Damager kinds: flame at zero and acid at one.
 */
using UnityEngine;

public enum DamagerType {
	flame = 0,
	acid = 1
}
