/*
 * Keeps one static catalogue of Upgrade entries plus the stat values the game reads from them.
 * Init resets every stat and rebuilds the catalogue in a fixed order through the Add helpers.
 * Entries created unavailable stay hidden until Unlock switches them on. AllInstalled judges
 * progress only by the one-time entries. The moose hat flag outlives Init, so each rebuild can put
 * the hat back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The run upgrades sold at the upgrades console and the stats they raise. Init builds them afresh
/// for a new game (before UpgradesMeta.GameStarted, which unlocks the promoted ones). The float
/// stats are factors starting at 1; the Inc fields count purchases.
/// </summary>
public static class Upgrades
{
	public static List<Upgrade> upgrades = new List<Upgrade>();

	/// <summary>
	/// Player scales by these: moveSpeed multiplies the walk step, jumpHeight the jump,
	/// meleeStrength the fist, drillSpeed the drill damage per second, and reloadSpeed divides the
	/// reload time (2 turns a 1 s reload into 0.5 s).
	/// </summary>
	public static float oxygenDur, drillSpeed, moveSpeed, reloadSpeed, meleeStrength, jumpHeight, blastProtection, hailgunDamage, rotatorDamage;
	public static int bulletClipSizeRaw, shellClipSizeRaw, maxStickiesExtra, stickyStrength;
	public static int oxygenInc, drillSpeedInc, bootsInc, reloadInc, healthInc, meleeInc, blastProtInc;

	/// <summary>
	/// Init never resets this, so it carries over from one game to the next.
	/// </summary>
	static bool mMooseHat;

	public static void Init() {
		oxygenDur = drillSpeed = moveSpeed = reloadSpeed = meleeStrength = jumpHeight = blastProtection = hailgunDamage = rotatorDamage = 1f;
		bulletClipSizeRaw = 6;
		shellClipSizeRaw = 2;
		maxStickiesExtra = 0;
		stickyStrength = 1;
		oxygenInc = drillSpeedInc = bootsInc = reloadInc = healthInc = meleeInc = blastProtInc = 0;

		// Add passes upgrades.Count as each entry's first constructor argument, so the call order
		// below fixes those numbers: oxygen gets 0, armour 1, and so on.
		upgrades = new List<Upgrade>();
		Add(UpgradeCategory.suit, "UPGRADE_OXYGEN", UpgradeEffect.oxygen_duration, 6, false);
		// Entries set to unavailable wait for Unlock with their effect.
		Add(UpgradeCategory.suit, "UPGRADE_ARMOUR1", UpgradeEffect.health, 10, false).state = UpgradeState.unavailable;
		Add(UpgradeCategory.suit, Text.Get("UPGRADE_PROT1", Gun.GetAmmoName(AmmoType.mine, 1)), Text.Get("UPGRADE_PROT1_EFF", Gun.GetAmmoNameN(AmmoType.mine)), UpgradeEffect.grenade_protection, 8, false).state = UpgradeState.unavailable;
		Add(UpgradeCategory.boots, "UPGRADE_BOOTS", UpgradeEffect.run_speed, 6, false);
		Add(UpgradeCategory.boots, "UPGRADE_JUMP", UpgradeEffect.jump, 6, false);
		Add(UpgradeCategory.tool, "UPGRADE_DRILL1", UpgradeEffect.drill_speed, 8, false).state = UpgradeState.unavailable;
		Add(UpgradeCategory.tool, "UPGRADE_FIST", UpgradeEffect.melee, 8, false).state = UpgradeState.unavailable;
		Add(UpgradeCategory.tool, "UPGRADE_RELOAD", UpgradeEffect.reload_speed, 6, false);
		Add(UpgradeCategory.nailgun, "UPGRADE_N_AUTO", UpgradeEffect.nailgun_autofire, 10, false);
		Add(UpgradeCategory.rotator, "UPGRADE_R_CLIP", UpgradeEffect.rotator_clip, 6, false);
		Add(UpgradeCategory.rotator, "UPGRADE_R_DAMAGE", UpgradeEffect.rotator_damage, 8, false);
		Add(UpgradeCategory.rotator, Text.Get("UPGRADE_S_LASER"), Text.Get("UPGRADE_S_LASER_EFF"), UpgradeEffect.rotator_laser, 10, false).state = UpgradeState.unavailable;
		Add(UpgradeCategory.hailgun, "UPGRADE_H_CLIP", UpgradeEffect.hailgun_clip, 6, false);
		Add(UpgradeCategory.hailgun, "UPGRADE_H_DAMAGE", UpgradeEffect.hailgun_damage, 8, false);
		Add(UpgradeCategory.sticky, "UPGRADE_STICKY_MAX", UpgradeEffect.sticky_max, 6, false);
		Add(UpgradeCategory.sticky, "UPGRADE_STICKY_STR", UpgradeEffect.sticky_strength, 6, false);
		// Supplies pass buyAgain true, so AllInstalled skips them.
		Add(UpgradeCategory.supplies, "UPGRADE_SNACK", UpgradeEffect.snack, 2, true);
		Add(UpgradeCategory.supplies, "UPGRADE_LUNCH", UpgradeEffect.lunch, 8, true);
		AddAmmo(AmmoType.nail, 20, UpgradeEffect.ammo_nails);
		AddAmmo(AmmoType.bullet, 15, UpgradeEffect.ammo_bullets);
		AddAmmo(AmmoType.shell, 10, UpgradeEffect.ammo_shells);
		AddAmmo(AmmoType.mine, 5, UpgradeEffect.ammo_stickies);
		// The rebuilt list has lost the hat, so it is added again here.
		if (mMooseHat) AddMooseHatUpgrade();
	}

	static Upgrade Add(UpgradeCategory cat, string code, UpgradeEffect effect, int cost, bool buyAgain) {
		return Add(cat, Text.Get(code), Text.Get(code + "_EFF"), effect, cost, buyAgain);
	}

	static Upgrade Add(UpgradeCategory cat, string upgName, string upgDesc, UpgradeEffect effect, int cost, bool buyAgain) {
		// The count is read before the Add, so it equals the new entry's index in the list.
		Upgrade u = new Upgrade(upgrades.Count, cat, upgName, string.Empty, upgDesc, effect, cost, -1, buyAgain);
		upgrades.Add(u);
		return u;
	}

	static void AddAmmo(AmmoType t, int n, UpgradeEffect effect) {
		string ammo = Gun.GetAmmoNameN(t);
		// Every ammo entry costs 3 and can be bought again; n only appears in the description
		// text.
		Add(UpgradeCategory.supplies, Text.Get("UPGRADE_AMMO", ammo), Text.Get("UPGRADE_AMMO_EFF", n.ToString(), ammo), effect, 3, true);
	}

	public static void Unlock(UpgradeEffect effect) {
		foreach (Upgrade u in upgrades) {
			// Every entry with this effect that is unavailable becomes available; installed or
			// already available ones keep their state.
			if (u.effect == effect && u.state == UpgradeState.unavailable) u.state = UpgradeState.available;
		}
	}

	public static bool AllInstalled() {
		foreach (Upgrade u in upgrades) {
			// A list holding only buy_again entries, or an empty list, gives true.
			if (!u.buy_again && u.state != UpgradeState.installed) return false;
		}
		return true;
	}

	/// <summary>
	/// Remembered, so every later Init offers the hat too.
	/// </summary>
	public static void AddMooseHatUpgrade() {
		mMooseHat = true;
		// Stops a second call in the same game from adding a duplicate hat entry.
		foreach (Upgrade u in upgrades) {
			if (u.effect == UpgradeEffect.hat_moose) return;
		}
		Add(UpgradeCategory.suit, "UPGRADE_HAT_MOOSE", UpgradeEffect.hat_moose, 1, false);
	}
}
