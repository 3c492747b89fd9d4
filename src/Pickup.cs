using UnityEngine;

/// <summary>
/// Something lying around to be picked up: ammo, health, caps, cargo, the sector pass, mail or a
/// postcard. Touching one without a prompt, or using one with a prompt, applies it to the player
/// with the pickup sound and removes it. PickUp also serves loot that has no object of its own (a
/// corpse passes null for the pickup). A drink (a snack) is drunk instead: its health comes as the
/// player drinks.
/// </summary>
public class Pickup : MonoBehaviour {
	public PickupType type;
	public int amount = 1;
	public Collectible collectible;
	public Postcard postcard;
	public SFX sfxPickup;
	public bool drink;
	bool taken;

	public void OnTouch(Player p) {
		if (GetComponent<Interactive>().message == string.Empty) OnInteractivate(p);
	}

	public void OnInteractivate(Player p) {
		if (taken) return;
		taken = true;
		Audio.PlaySFX(p.audio, sfxPickup);
		if (drink) p.Drink(amount);
		else PickUp(p, type, amount, this, true);
		Destroy(gameObject);
	}

	public static void PickUp(Player p, PickupType type, int amount, Pickup pickup, bool showMessage) {
		string msg = null;
		switch(type) {
			case PickupType.ammo_bullets: msg = AddAmmo(p, AmmoType.bullet, amount); break;
			case PickupType.ammo_nails: msg = AddAmmo(p, AmmoType.nail, amount); break;
			case PickupType.ammo_shells: msg = AddAmmo(p, AmmoType.shell, amount); break;
			case PickupType.ammo_stickies: msg = AddAmmo(p, AmmoType.mine, amount); break;
			case PickupType.health:
				p.life.AddChunks(amount);
				msg = Text.Get("PICKUP_HEALTH");
				break;
			case PickupType.health_full:
				p.life.AddChunks(Mathf.CeilToInt(p.life.maxHp / p.life.regenChunk));
				msg = Text.Get("PICKUP_HEALTH_FULL");
				break;
			case PickupType.credits:
				p.caps += amount;
				Steam.Check(Achievement.caps_hoarded, p.caps, p.caps - amount);
				msg = Text.Get("PICKUP_CAPS", amount.ToString());
				break;
			case PickupType.sector_pass:
				p.sectorPassTaken = true;
				msg = Text.Get("PICKUP_PASS");
				break;
			case PickupType.collectible:
				p.collected.Add(pickup.collectible);
				msg = Text.Get("PICKUP_CARGO", pickup.collectible.name);
				break;
			case PickupType.mail:
				msg = Text.Get("PICKUP_MAIL");
				Global.menu.OpenDrawings();
				break;
			case PickupType.postcard:
				if (pickup != null && pickup.postcard != null) pickup.postcard.PickUp();
				else Global.menu.OpenPostcardEditor();
				break;
		}
		if (showMessage && msg != null && Global.hud != null && Global.hud.enabled)
			Global.hud.SpawnText(msg, MessageType.pickup, p.transform.position, new Vector3(0, 1, 0), true, 1.5f);
	}

	static string AddAmmo(Player p, AmmoType t, int n) {
		p.AddAmmo(t, n);
		return Text.Get("PICKUP_AMMO", n.ToString(), Gun.GetAmmoName(t, n));
	}
}
