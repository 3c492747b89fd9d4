/*
 * Holds a stack of resources and spawns each one into the box's container when the box is opened
 * or killed, though a kill by cleaning spawns nothing. In tutorial mode a kill also reports to the
 * checklist whether a nailgun, hailgun or melee strike broke it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Box : MonoBehaviour {
    public float jumpOnSpawn;
    
    public Stack<ResourceObject> contents = new Stack<ResourceObject>();
    /// <summary>
    /// Write-only setter: each assignment pushes another entry, so assigning twice spawns two
    /// items.
    /// </summary>
    public ResourceObject content { set { contents.Push(value); } }
    [HideInInspector]
    public Collectible collectible;
    
    public void Open(Player p) {
        SpawnContents();
        GetComponent<Interactive>().doomed = true;
    }
    
    public void OnKill(DamageInfo damageInfo) {
        if(damageInfo.damageReason == DamageReason.cleaned) return;
        
        SpawnContents();
        
        if(Global.gameMode == GameMode.tutorial) {
            if(damageInfo.damageReason == DamageReason.shot) {
                if(Global.player.GetCurrentWeapon(0).resourceType == ResourceObject.weapon_nailgun) Checklist.ActionDone(DoneEvent.shot_crate_with_nailgun);
                if(Global.player.GetCurrentWeapon(0).resourceType == ResourceObject.weapon_hailgun) Checklist.ActionDone(DoneEvent.shot_crate_with_hailgun);
            }
            if(damageInfo.damageReason == DamageReason.melee) {
                Checklist.ActionDone(DoneEvent.struck_crate);
            }
        }
    }
    
    void SpawnContents() {
        Container c = GetComponent<ContainerObject>().container;
        
        // Stack enumeration yields the most recently pushed resource first.
        foreach(ResourceObject ro in contents) {
            GameObject go = Resource.Spawn(c, transform.position, ro, false, false);
            if(go != null) {
                // A spawned self-destruct item becomes non-interactive and its countdown starts at
                // once.
                if(ro == ResourceObject.selfdestruct) { go.GetComponent<Interactive>().disabled = true; go.GetComponent<Countdown>().Trigger(); }
                ContainerObject cob = go.GetComponent<ContainerObject>();
                // jumpOnSpawn becomes the spawned object's initial vertical motion.
                if(cob != null) cob.vertMotion = jumpOnSpawn;
                // Spawned pickups inherit this box's collectible, if it has one.
                if(collectible != null && go.GetComponent<Pickup>() != null) go.GetComponent<Pickup>().collectible = collectible;
            }
        }
    }
}
