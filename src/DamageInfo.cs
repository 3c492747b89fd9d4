using UnityEngine;

/// <summary>
/// One hit: how much, by whom, where and why. kickForce is how hard a ragdoll is pushed by it.
/// </summary>
public class DamageInfo {
	public float damage;
	public GameObject damager;
	public Vector3 pos;
	public DamageReason damageReason;
	public float kickForce;

	public DamageInfo(float _damage, GameObject _damager, Vector3 _pos, DamageReason _reason) {
		damage = _damage;
		damager = _damager;
		pos = _pos;
		damageReason = _reason;
		kickForce = damage * KickFactor(_reason);
	}

	static float KickFactor(DamageReason reason) {
		switch(reason) {
			case DamageReason.melee: return 2f;
			case DamageReason.blasted: return 3f;
			case DamageReason.shot:
			case DamageReason.crushed:
			case DamageReason.triggered: return 1f;
		}
		return 0f;
	}
}
