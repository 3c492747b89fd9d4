/*
 * Searching gives the corpse's content to the player, plays the pickup sound, disables further
 * searching and adds one to the corpses-looted stat.
 */
using UnityEngine;

public class Corpse : MonoBehaviour {
    [HideInInspector]
    public PickupType content;
    public int contentAmount;
    public SFX sfxPickup;
        
    public void OnCorpseSearch(Player p) {
        Pickup.PickUp(p, content, contentAmount, null, true);
        Audio.PlaySFX(p.audio, sfxPickup);
        GetComponent<Interactive>().disabled = true;
        
        Steam.AddStat(SteamStat.corpses_looted, 1);
    }
}
