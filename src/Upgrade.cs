/*
 * Models one in-run upgrade for sale and applies what it grants to the shared player and the
 * static Upgrades values. The constructor leaves every upgrade available. Buy takes the cost from
 * the player's caps, marks one-time upgrades installed, plays the purchase sound and calls Effect.
 * Effect turns the UpgradeEffect into a stat increase, an ammo or health grant, a weapon swap, a
 * flag or a hat, so a repeatable upgrade stacks each time it is bought. Buy reads Global.player
 * directly, so a player must exist when it runs.
 */
using UnityEngine;

public class Upgrade
{
    public string name;
    public string desc;
    public string flavour;
    public int cost;
    public int id;
	public int prerequisite;
	public UpgradeCategory category;
	public UpgradeState state;
	public UpgradeEffect effect;
	/// <summary>
	/// When true, the upgrade can be bought again and again, and each purchase applies its effect
	/// once more.
	/// </summary>
	public bool buy_again;
    public float cost_factor = 0.7f;

	public Upgrade( int _id, UpgradeCategory _category, string _name, string _flavour, string _desc, UpgradeEffect _effect, int _cost, int _prerequisite, bool _buy_again )
    {
		id = _id;
		category = _category;
		name = _name;
		flavour = _flavour;
		desc = _desc;
        cost = _cost;
		prerequisite = _prerequisite;
		state = UpgradeState.available;
		effect = _effect;
		buy_again = _buy_again;
	}

	public void Buy()
    {
		Global.player.caps -= cost;
		// Only one-time upgrades change state, so repeatable ones stay available after purchase.
		if (buy_again == false)
        {
			state = UpgradeState.installed;
		}
		Audio.PlaySFX(Global.player.audio, Global.player.sfxBuy);
		Effect();

		// This check comes after the state change above, so the upgrade just bought counts toward
		// AllInstalled. Repeatable purchases never reach the achievement check.
		if (buy_again == false && Upgrades.AllInstalled())
        {
			Steam.Gain(Achievement.max_upgrades);
		}
	}

	public void Effect()
    {
        switch (effect)
        {
            case UpgradeEffect.oxygen_duration:
                // Most stat effects raise a value in Upgrades and a matching counter. For example,
                // three oxygen purchases add 2.1 to oxygenDur and leave oxygenInc at 3.
                Upgrades.oxygenDur += 0.7f;
                Upgrades.oxygenInc++;
                break;
            case UpgradeEffect.drill_speed:
                Upgrades.drillSpeed += 0.2f;
                Upgrades.drillSpeedInc++;
                break;
            case UpgradeEffect.run_speed:
                Upgrades.moveSpeed += 0.2f;
                // Run speed and jump both increment bootsInc, so that counter totals purchases of
                // both effects.
                Upgrades.bootsInc++;
                break;
            case UpgradeEffect.reload_speed:
                Upgrades.reloadSpeed += 0.3f;
                Upgrades.reloadInc++;
                break;
            case UpgradeEffect.rotator_clip:
                Upgrades.bulletClipSizeRaw += 2;
                break;
            case UpgradeEffect.hailgun_clip:
                Upgrades.shellClipSizeRaw += 1;
                break;
            case UpgradeEffect.health:
                // maxHp grows by regenChunk and hp is then set to the new maximum, so the purchase
                // also fully heals. With maxHp 10 and regenChunk 2, both become 12.
                Global.player.life.hp = Global.player.life.maxHp += Global.player.life.regenChunk;
                Upgrades.healthInc++;
                break;
            case UpgradeEffect.melee:
                Upgrades.meleeStrength += 0.8f;
                Upgrades.meleeInc++;
                break;
            case UpgradeEffect.jump:
                Upgrades.jumpHeight += 0.3f;
                Upgrades.bootsInc++;
                break;
            case UpgradeEffect.grenade_protection:
                Upgrades.blastProtection += 0.6f;
                Upgrades.blastProtInc++;
                break;
            case UpgradeEffect.sticky_max:
                Upgrades.maxStickiesExtra += 10;
                break;
            case UpgradeEffect.nailgun_autofire:
                Global.player.nailgunAuto = true;
                break;
            case UpgradeEffect.hailgun_damage:
                Upgrades.hailgunDamage += 0.5f;
                break;
            case UpgradeEffect.rotator_damage:
                Upgrades.rotatorDamage += 0.5f;
                break;
            case UpgradeEffect.sticky_strength:
                Upgrades.stickyStrength += 1;
                break;
            case UpgradeEffect.lunch:
                Global.player.life.AddChunks(10);
                break;
            case UpgradeEffect.snack:
                Global.player.life.AddChunks(1);
                break;
            case UpgradeEffect.ammo_nails:
                Global.player.AddAmmo(AmmoType.nail, 20);
                break;
            case UpgradeEffect.ammo_bullets:
                Global.player.AddAmmo(AmmoType.bullet, 15);
                break;
            case UpgradeEffect.ammo_shells:
                Global.player.AddAmmo(AmmoType.shell, 10);
                break;
            case UpgradeEffect.ammo_stickies:
                Global.player.AddAmmo(AmmoType.mine, 5);
                break;
            case UpgradeEffect.weapon_nailgun:
            case UpgradeEffect.weapon_hailgun:
            case UpgradeEffect.weapon_sixshooter:
            case UpgradeEffect.weapon_mines:
                // res defaults to the nailgun and the inner switch overrides it for the other
                // three weapon effects, so weapon_nailgun needs no case of its own.
                ResourceObject res = ResourceObject.weapon_nailgun;
                switch (effect)
                {
                    case UpgradeEffect.weapon_hailgun:
                        res = ResourceObject.weapon_hailgun;
                        break;
                    case UpgradeEffect.weapon_sixshooter:
                        res = ResourceObject.weapon_sixshooter;
                        break;
                    case UpgradeEffect.weapon_mines:
                        res = ResourceObject.weapon_mines;
                        break;
                }
                Global.player.SwitchPrimaryWeaponWith(res);
                break;
            case UpgradeEffect.rotator_laser:
                Global.player.rotatorLaser = true;
                break;
            case UpgradeEffect.hat_moose:
                Global.player.SetHat(HatType.moose);
                break;
        }
        // This runs after every effect, so a hat or weapon change becomes visible straight away.
        if (Global.player != null)
        {
            Global.player.UpdateAppearance();
        }
    }

}
