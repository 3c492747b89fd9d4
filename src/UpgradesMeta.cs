/*
 * Keeps a catalogue of meta upgrades, each with a cargo threshold, and applies the unlocked ones
 * when a run begins. Init must run first: it fills the static upgrades dictionary, keyed by id,
 * with localized names and with thresholds from 4 to 88. The rank helpers count the thresholds
 * reached and measure progress toward the next one. At the start of a run, GameStarted grants caps
 * or unlocks in-run upgrades. AddToStartContainer places weapon or ammo spawners in the starting
 * container and records the ammo spawners.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradesMeta
{

    public static Dictionary<int, UpgradeMeta> upgrades;
    /// <summary>
    /// AddToStartContainer replaces this list on each call and then fills it with the ammo spawners
    /// it creates.
    /// </summary>
    public static List<Spawner> ammoSpawners;

    public static void Init()
    {
        upgrades = new Dictionary<int, UpgradeMeta>();

        string suit = Text.Get("MENUUPGRADES_SUIT");
        string tool = Text.Get("MENUUPGRADES_TOOL");
        string sixshooter = Gun.GetWeaponName(ResourceObject.weapon_sixshooter);
        string mine = Gun.GetAmmoName(AmmoType.mine, 1);
        string mines = Gun.GetAmmoNameN(AmmoType.mine);

        // Entries are added in rising order of needed, but the keys are ids, not ranks. Each
        // effect appears only once, which IsUnlocked relies on.
        upgrades.Add(0, new UpgradeMeta(0, UpgradeEffectMeta.upgrade_menu, 4, Text.Get("METAUPGRADE_UPGRADES"), Text.Get("METAUPGRADE_UPGRADES_EFF")));

        upgrades.Add(8, new UpgradeMeta(8, UpgradeEffectMeta.money0, 8, Text.Get("METAUPGRADE_CAPS1"), Text.Get("METAUPGRADE_CAPS1_EFF")));

        upgrades.Add(5, new UpgradeMeta(5, UpgradeEffectMeta.maintenance_menu, 12, Text.Get("METAUPGRADE_MAINTENANCE"), Text.Get("METAUPGRADE_MAINTENANCE_EFF")));

        upgrades.Add(1, new UpgradeMeta(1, UpgradeEffectMeta.ammo0, 16, Text.Get("METAUPGRADE_AMMO1"), Text.Get("METAUPGRADE_AMMO1_EFF")));

        upgrades.Add(2, new UpgradeMeta(2, UpgradeEffectMeta.journey, 22, Text.Get("METAUPGRADE_JOURNEY"), Text.Get("METAUPGRADE_JOURNEY_EFF")));

        // These descriptions join a category label, formatted with the suit, tool or weapon name,
        // to the upgrade's own effect text with a space between them.
        upgrades.Add(10, new UpgradeMeta(10, UpgradeEffectMeta.upgrade_drill_speed, 28, Text.Get("UPGRADE_DRILL1"), Text.Get("MENUUPGRADES_CAT_UPG", tool) + " " + Text.Get("UPGRADE_DRILL1_EFF")));

        upgrades.Add(14, new UpgradeMeta(14, UpgradeEffectMeta.scanners, 34, Text.Get("METAUPGRADE_SCANNERS"), Text.Get("METAUPGRADE_SCANNERS_EFF")));

        upgrades.Add(13, new UpgradeMeta(13, UpgradeEffectMeta.upgrade_grenade_protection, 40, Text.Get("UPGRADE_PROT1", mine), Text.Get("MENUUPGRADES_CAT_UPG", suit) + " " + Text.Get("UPGRADE_PROT1_EFF", mines)));

        upgrades.Add(4, new UpgradeMeta(4, UpgradeEffectMeta.weapon, 46, Text.Get("METAUPGRADE_WEAPON"), Text.Get("METAUPGRADE_WEAPON_EFF")));

        upgrades.Add(12, new UpgradeMeta(12, UpgradeEffectMeta.upgrade_rotator_laser, 52, Text.Get("UPGRADE_S_LASER"), Text.Get("MENUUPGRADES_CAT_UPG", sixshooter) + " " + Text.Get("UPGRADE_S_LASER_EFF")));

        upgrades.Add(3, new UpgradeMeta(3, UpgradeEffectMeta.upgrade_melee, 58, Text.Get("UPGRADE_FIST"), Text.Get("MENUUPGRADES_CAT_UPG", tool) + " " + Text.Get("UPGRADE_FIST_EFF")));

        upgrades.Add(7, new UpgradeMeta(7, UpgradeEffectMeta.money1, 64, Text.Get("METAUPGRADE_CAPS2"), Text.Get("METAUPGRADE_CAPS2_EFF")));

        upgrades.Add(9, new UpgradeMeta(9, UpgradeEffectMeta.ammo1, 72, Text.Get("METAUPGRADE_AMMO2"), Text.Get("METAUPGRADE_AMMO2_EFF")));

        upgrades.Add(11, new UpgradeMeta(11, UpgradeEffectMeta.upgrade_health, 80, Text.Get("UPGRADE_ARMOUR1"), Text.Get("MENUUPGRADES_CAT_UPG", suit) + " " + Text.Get("UPGRADE_ARMOUR1_EFF")));

        upgrades.Add(6, new UpgradeMeta(6, UpgradeEffectMeta.hyperdrive, 88, Text.Get("METAUPGRADE_HYPERDRIVE"), Text.Get("METAUPGRADE_HYPERDRIVE_EFF")));

    }

    public static int GetRankFromCargoFound(int cargo_found)
    {
        // Rank starts at 1 and rises by one per threshold reached. With cargo_found 30, the
        // thresholds 4, 8, 12, 16, 22 and 28 count, which gives rank 7. The 15 entries cap the
        // rank at 16.
        int rank = 1;
        foreach (UpgradeMeta u in UpgradesMeta.upgrades.Values)
        {
            if (cargo_found >= u.needed)
            {
                rank++;
            }
        }
        return rank;
    }

    public static float GetRankProgressFromCargoFound(int cargo_found)
    {
        // min starts as the distance from zero, so progress before the first threshold is measured
        // from nothing.
        float min = (float)(cargo_found);
        float max = 100;
        foreach (UpgradeMeta u in UpgradesMeta.upgrades.Values)
        {
            if (cargo_found >= u.needed)
            {
                // min ends as the distance past the highest threshold reached. max ends as the
                // distance to the lowest threshold not yet reached, and stays at 100 once all
                // thresholds are reached. Iteration order does not matter.
                int p = cargo_found - u.needed;
                if (p < min)
                {
                    min = p;
                }
            }
            else
            {
                int p = u.needed - cargo_found;
                if (p < max)
                {
                    max = p;
                }
            }
        }

        float total = (float)(max + min);
        if (total == 0)
        {
            Debug.Log("huh");
            return 0;
        }
        // Returns the fraction of the gap covered. cargo_found 30 gives min 2 (past 28) and max 4
        // (to 34), so the result is 2/6 ≈ 0.33. cargo_found 0 gives 0/4 = 0.
        return min / total;
    }

    public static void GameStarted()
    {
        foreach (UpgradeMeta u in UpgradesMeta.upgrades.Values)
        {
            // Only unlocked entries apply. money0 and money1 each add 10 caps, so owning both
            // starts a run with 20 extra.
            if (u.unlocked)
            {
                u.GameStarted();
            }
        }
    }

    public static void AddToStartContainer(Container c)
    {
        // The list is replaced on every call, so spawners from an earlier start are dropped before
        // new ones are added.
        UpgradesMeta.ammoSpawners = new List<Spawner>();
        foreach (UpgradeMeta u in UpgradesMeta.upgrades.Values)
        {
            if (u.unlocked)
            {
                u.AddToStartContainer(c);
            }
        }
    }

    public static bool IsUnlocked(UpgradeEffectMeta effect)
    {
        foreach (UpgradeMeta u in UpgradesMeta.upgrades.Values)
        {
            // Returns the flag of the first entry with this effect, or false when no entry
            // matches.
            if (u.effect == effect)
            {
                return u.unlocked;
            }
        }
        return false;
    }

    public static string RankTitle(int rank)
    {
        // The range 1 to 16 matches what GetRankFromCargoFound can return with 15 entries. Any
        // other rank yields an empty title.
        if (rank < 1 || rank > 16)
        {
            return string.Empty;
        }
        return Text.Get("RANK_" + rank);
    }

}


/// <summary>
/// One meta upgrade: its cargo threshold in needed, its effect, and whether it has been bought. Buy
/// only sets unlocked, and nothing here clears it.
/// </summary>
public class UpgradeMeta
{
    public int id;
    public string name;
    public string desc;
    public int needed;
    public UpgradeEffectMeta effect;

    public bool unlocked;

    public UpgradeMeta(int _id, UpgradeEffectMeta _effect, int _needed, string _name, string _desc)
    {
        id = _id;
        name = _name;
        desc = _desc;
        effect = _effect;
        needed = _needed;
        unlocked = false;
    }

    public void Buy()
    {
        unlocked = true;
    }

    internal void GameStarted()
    {
        // Handles effects that act on caps or on the in-run upgrade list. Other effects, such as
        // scanners, journey or hyperdrive, have no case here.
        switch (effect)
        {
            case UpgradeEffectMeta.money0:
            case UpgradeEffectMeta.money1:
                Global.player.caps += 10;
                break;
            case UpgradeEffectMeta.upgrade_drill_speed:
                Upgrades.Unlock(UpgradeEffect.drill_speed);
                break;
            case UpgradeEffectMeta.upgrade_grenade_protection:
                Upgrades.Unlock(UpgradeEffect.grenade_protection);
                break;
            case UpgradeEffectMeta.upgrade_rotator_laser:
                Upgrades.Unlock(UpgradeEffect.rotator_laser);
                break;
            case UpgradeEffectMeta.upgrade_melee:
                Upgrades.Unlock(UpgradeEffect.melee);
                break;
            case UpgradeEffectMeta.upgrade_health:
                Upgrades.Unlock(UpgradeEffect.health);
                break;
        }
    }

    internal void AddToStartContainer(Container c)
    {
        switch (effect)
        {
            case UpgradeEffectMeta.weapon:
                Resource.Spawn(c, 2f, 2f, ResourceObject.weapon_random, true);
                break;
            case UpgradeEffectMeta.ammo0:
            case UpgradeEffectMeta.ammo1:
                // Each ammo meta upgrade places its own random ammo spawner, so owning both ammo0
                // and ammo1 gives two spawners. Each one gets a zero first-group delay and
                // float.MaxValue between groups, and is recorded in ammoSpawners.
                Spawner s = (Resource.Spawn(c, 2f, 2f, ResourceObject.spawner_ammo_random, true)).GetComponent<Spawner>();
                s.firstSpawnGroupDelay = 0f;
                s.spawnGroupDelay = float.MaxValue;
                UpgradesMeta.ammoSpawners.Add(s);
                break;
        }
    }
}
