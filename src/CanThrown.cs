/*
 * On the first collision with anything but the player, a thrown can deals min(26, max hp) melee
 * damage to enemies, then moves to layer 12 and removes this script.
 */
using UnityEngine;

public class CanThrown : MonoBehaviour {
    void OnCollisionEnter(Collision coll) {
        int hitLayer = coll.gameObject.layer;
        if(Layer.IsOneOf(hitLayer, LC.player)) return;
        
        if(Layer.IsOneOf(hitLayer, LC.enemy, LC.enemy_hit, LC.enemy_solid)) {
            Steam.Gain(Achievement.can_vs_enemy);
            
            Life ll = coll.gameObject.GetComponent<Life>();
            float damage = Mathf.Min(26.0f, ll.GetMaxHp());
            ll.Damage(damage, DamageReason.melee);
        }
        
        gameObject.layer = 12;
        Destroy(this);
    }
}
