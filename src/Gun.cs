using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A weapon the player holds: its ammo type and clip. The table below gives each weapon's ammo type
/// and clip size (the rotator's and hailgun's grow with their clip upgrades); a clip size of 0 means it fires straight from the reserve.
/// </summary>
public class Gun {
	public ResourceObject resourceType;
	public AmmoType ammoType;
	public int ammoInClip;
	public Texture icon;

	public static List<Clickable> stickies = new List<Clickable>();

	public int clipSize {
		get {
			switch(resourceType) {
				case ResourceObject.weapon_nailgun: return 20;
				case ResourceObject.weapon_sixshooter: return Mathf.Max(6, Upgrades.bulletClipSizeRaw);
				case ResourceObject.weapon_hailgun: return Mathf.Max(2, Upgrades.shellClipSizeRaw);
				default: return 0;
			}
		}
	}

	public Gun(ResourceObject weapon) {
		resourceType = weapon;
		switch(weapon) {
			case ResourceObject.weapon_nailgun: ammoType = AmmoType.nail; break;
			case ResourceObject.weapon_sixshooter: ammoType = AmmoType.bullet; break;
			case ResourceObject.weapon_hailgun: ammoType = AmmoType.shell; break;
			case ResourceObject.weapon_mines: ammoType = AmmoType.mine; break;
			default: ammoType = AmmoType.infinite; break;
		}
		ammoInClip = clipSize;
		icon = new Texture2D(32, 32, TextureFormat.ARGB32, false);
		icon.name = weapon.ToString();
	}

	/// <summary>
	/// Takes a round from the clip, or from the reserve when the clip size is 0, and sends the
	/// weapon's projectile (prefab "Weapons/" + weapon) from from towards to, with OnShot. A mine
	/// sticks where the line first meets a wall or floor, else at to; at most 3 plus the upgrades
	/// stick at once.
	/// </summary>
	public void Fire(Player p, Vector3 from, Vector3 to) {
		bool mine = ammoType == AmmoType.mine;
		if ((clipSize > 0 ? ammoInClip : p.AskAmmo(ammoType)) <= 0 || (mine && stickies.Count >= 3 + Upgrades.maxStickiesExtra)) return;
		if (clipSize > 0) ammoInClip--;
		else p.AddAmmo(ammoType, -1);
		RaycastHit hit;
		if (mine && Physics.Linecast(from, to, out hit, Layer.Mask(LC.platform, LC.hull))) to = hit.point;
		GameObject go = Object.Instantiate(Resource.Load("Weapons/" + resourceType), mine ? to : from, Quaternion.identity) as GameObject;
		if (mine) {
			go.GetComponent<ContainerObject>().InitContainer(p.containerObject.container);
			stickies.Add(go.GetComponent<Clickable>());
			go.GetComponent<Countdown>().damage *= Upgrades.stickyStrength;
		} else {
			// The rotator's and the hailgun's rounds hit harder with their upgrades.
			if (resourceType == ResourceObject.weapon_sixshooter) go.GetComponent<Bullet>().damage *= Upgrades.rotatorDamage;
			if (resourceType == ResourceObject.weapon_hailgun) go.GetComponent<Bullet>().damage *= Upgrades.hailgunDamage;
			go.rigidbody.velocity = (to - from).normalized * 30f;
			go.SendMessage("OnShot", p.gameObject);
			Object.Destroy(go, 2f);
		}
	}

	public void Reload(Player p) {
		int n = Mathf.Min(clipSize - ammoInClip, p.AskAmmo(ammoType));
		ammoInClip += n;
		p.AddAmmo(ammoType, -n);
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
