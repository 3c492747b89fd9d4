/*
 * Weapon cabinet that shows a take prompt and lets the player swap weapons with it. The offered
 * weapon switches once to contentAlt if the player already wields content. After a swap, the
 * cabinet offers the weapon the player gave up.
 */
using UnityEngine;

public class Cabinet : MonoBehaviour {
    public ResourceObject content;
    public ResourceObject contentAlt;
    bool selected_final = false;
    bool already_switched = false;
    public Transform tfLights;
    public Material matLightsOff;

    public void OnTouch(Player p) {
        if(Global.hud.contextAction == null || Global.hud.contextAction.gameObject != gameObject) return;
        
        if (content == ResourceObject.none) {
            Global.hud.contextAction.message = string.Empty;
            return;
        }
        // Example: content is nailgun, contentAlt is hailgun and the player holds a nailgun, so
        // the offer becomes hailgun, and selected_final stops further switching.
        if(!selected_final && p.GetCurrentWeapon(0) != null && content == p.GetCurrentWeapon(0).resourceType) {
            if (contentAlt != ResourceObject.none) {
                content = contentAlt;
                selected_final = true;
            }
        }
        Global.hud.contextAction.message = Text.Get("IO_TAKE", Gun.GetWeaponName(content));
    }
    public void OnInteractivate(Player p) {
        if (content == ResourceObject.none) return;
        
        int slot = p.GetCurrentPrimarySlot();
        
        // already_switched makes the third argument true only until the first swap.
        Gun swapIn = p.Wield(0, content, !already_switched);
        
        Interactive interactive = GetComponent<Interactive>();
        
        Gun swapOut = null;
        // The slot is replaced only when neither slot already holds this weapon type.
        if (p.weaponsAvailable[0] == null || p.weaponsAvailable[0].resourceType != swapIn.resourceType) {
            if (p.weaponsAvailable[1] == null || p.weaponsAvailable[1].resourceType != swapIn.resourceType) {
                // If the other slot is empty, the weapon goes there, so nothing is swapped out.
                if (p.weaponsAvailable[1 - slot] == null) slot = 1 - slot;
                swapOut = p.weaponsAvailable[slot];
                p.weaponsAvailable[slot] = swapIn;
                
                if (swapIn.resourceType == ResourceObject.weapon_nailgun) Checklist.ActionDone(DoneEvent.got_nailgun);
                if (swapIn.resourceType == ResourceObject.weapon_hailgun) Checklist.ActionDone(DoneEvent.got_hailgun);
            }
        }
        
        // A null swapOut means nothing came back (type already owned or slot empty), so the
        // cabinet empties and switches its lights off.
        if (swapOut == null) {
            content = contentAlt = ResourceObject.none;
            foreach(Light l in GetComponentsInChildren<Light>()) l.enabled = false;
            if(tfLights != null) tfLights.renderer.material = matLightsOff;
            interactive.message = string.Empty;
        }
        else {
            content = swapOut.resourceType;
            contentAlt = ResourceObject.none;
            already_switched = true;
        }
        
        Global.hud.SetContextAction(null);
    }
}
