/*
 * Content kinds with spaced values; the two console entries sit next to each other, main at 110
 * and upgrades at 111.
 */
using UnityEngine;

public enum ContentType {
	none = 0,
	enemy_spawner_normal = 10,
	enemy_spawner_crowd = 20,
	enemy_spawner_heavy = 30,
	crate = 40,
	explosive = 50,
	cargo = 60,
	weapon = 70,
	flamethrower = 80,
	lunch = 90,
	snack = 100,
	console_main = 110,
	console_upgrades = 111,
	ammo = 120,
	gravityswitch = 130,
	unlocker = 140
}
