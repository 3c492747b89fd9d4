/*
 * Trigger volume that damages colliders each step they stay inside, scaled by Time.deltaTime so
 * dps is per second. Flame hits only enemies and the player, while acid also hits boxes, hull and
 * platforms.
 */
using UnityEngine;

public class Damager : MonoBehaviour {
    public float dps, dps_struc;
    public DamagerType typ;
    void OnTriggerStay(Collider other) {
        int otherLayer = other.gameObject.layer;
        switch(typ) {
        case DamagerType.flame:
            if(!Layer.IsOneOf(otherLayer, LC.enemy, LC.player, LC.enemy_hit)) return;
            Life life = other.GetComponent<Life>();
            if(life) life.Damage(Time.deltaTime*dps, DamageReason.burnt, gameObject, true);
            break;
        
        case DamagerType.acid:
            if(!Layer.IsOneOf(otherLayer, LC.box, LC.enemy, LC.enemy_hit, LC.hull, LC.platform, LC.player)) return;
            life = other.GetComponent<Life>();
            // Hull and platforms take dps_struc as drilling damage, everything else takes dps as
            // burning.
            if(Layer.IsOneOf(otherLayer, LC.hull, LC.platform)) life.Damage(Time.deltaTime*dps_struc, DamageReason.drilled, gameObject);
            else life.Damage(Time.deltaTime*dps, DamageReason.burnt, gameObject);
            Structure s = other.GetComponent<Structure>();
            // Touching blast-proof structure sends Acid_Proof up this object's hierarchy.
            if(s && s.blastProof) SendMessageUpwards("Acid_Proof", SendMessageOptions.DontRequireReceiver);
            break;
        }
    }
}
