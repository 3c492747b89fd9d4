/*
 * Names achievements as fixed integer values, with none at zero; explicit numbers keep each value
 * stable even if members are reordered.
 */
using UnityEngine;

public enum Achievement {
	none = 0,
	rank1 = 1,
	rank2 = 2,
	rank3 = 3,
	won = 4,
	day50 = 5,
	can_vs_enemy = 6,
	coffee_trip = 7,
	kill_while_choking = 8,
	toilet_in_space = 9,
	caps_hoarded = 10,
	multikill = 11,
	max_upgrades = 12,
	tut_all_cargo = 13,
	parcels = 14,
	fyou_100 = 15,
	corpses_looted_50 = 16,
	killed_20 = 17,
	killed_200 = 18,
	killed_1000 = 19
}
