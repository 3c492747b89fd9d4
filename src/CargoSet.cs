/*
 * Cargo set kinds numbered 0 to 25, with none for no set and max at 26 as one past the last,
 * usable as a count or loop bound.
 */
using UnityEngine;

public enum CargoSet {
	none = 0,
	lumps = 1,
	square_cattle = 2,
	fuel = 3,
	vials = 4,
	shoes = 5,
	eggs = 6,
	unicorns = 7,
	robots = 8,
	gnomes = 9,
	cubes = 10,
	brains = 11,
	cutlery = 12,
	donuts = 13,
	rockets = 14,
	discs = 15,
	sweaters = 16,
	trophies = 17,
	mugs = 18,
	junk = 19,
	paintings = 20,
	alien_heads = 21,
	bottles = 22,
	animals = 23,
	socks = 24,
	uniques = 25,
	max = 26
}
