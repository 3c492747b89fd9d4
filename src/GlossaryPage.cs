/*
 * Glossary pages grouped by value range: general topics below 100, mutant pages from 100 to 140,
 * and weapon pages from 200, with neighbouring values such as 100 and 101 pairing related entries.
 */
using UnityEngine;

public enum GlossaryPage {
	none = 0,
	goal = 10,
	vortex = 20,
	mutants = 30,
	crystals = 40,
	ranks = 45,
	sectors = 50,
	sector_pass = 55,
	caps = 60,
	death = 70,
	cargo = 80,
	mutant_small = 100,
	mutant_fast = 101,
	mutant_normal = 110,
	mutant_improved = 111,
	mutant_explosive = 120,
	mutant_big = 130,
	mutant_tank = 131,
	space_mutant = 140,
	nailgun = 200,
	sixshooter = 210,
	hailgun = 220,
	mines = 230
}
