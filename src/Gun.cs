using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A weapon the player holds: its ammo type and clip. The table below gives each weapon's ammo type
/// and clip size (the rotator's and hailgun's grow with their clip upgrades); a clip size of 0 means it fires straight from the reserve.
/// </summary>
public class Gun {
	public ResourceObject resourceType;
	public AmmoType ammoType;
	public int clipSize;
	public int ammoInClip;
	public Texture icon;

	public static List<Clickable> stickies = new List<Clickable>();

	public Gun(ResourceObject weapon) {
		resourceType = weapon;
		switch(weapon) {
			case ResourceObject.weapon_nailgun: ammoType = AmmoType.nail; clipSize = 20; break;
			case ResourceObject.weapon_sixshooter: ammoType = AmmoType.bullet; clipSize = Mathf.Max(6, Upgrades.bulletClipSizeRaw); break;
			case ResourceObject.weapon_hailgun: ammoType = AmmoType.shell; clipSize = Mathf.Max(2, Upgrades.shellClipSizeRaw); break;
			case ResourceObject.weapon_mines: ammoType = AmmoType.mine; clipSize = 0; break;
			default: ammoType = AmmoType.infinite; clipSize = 0; break;
		}
		ammoInClip = clipSize;
		icon = new Texture2D(32, 32, TextureFormat.ARGB32, false);
		icon.name = weapon.ToString();
	}

	public static string GetWeaponName(ResourceObject weapon) {
		return Text.Get(weapon.ToString().ToUpper());
	}

	public static string GetAmmoName(AmmoType type, int n) {
		return Text.GetPlural("AMMO_" + type.ToString().ToUpper(), n);
	}

	public static string GetAmmoNameN(AmmoType type) {
		return Text.Get("AMMO_" + type.ToString().ToUpper() + "SN");
	}
}
