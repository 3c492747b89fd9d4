/*
 * Causes of damage; melee is zero and therefore the default value.
 */
using UnityEngine;

public enum DamageReason {
	melee = 0,
	shot = 10,
	choked = 20,
	drilled = 30,
	cleaned = 40,
	crushed = 50,
	blasted = 60,
	triggered = 70,
	burnt = 80
}
