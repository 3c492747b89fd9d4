using UnityEngine;

/// <summary>
/// Health in chunks of regenChunk, and for the player the oxygen outside containers. Sends
/// OnDamage and OnKill with a DamageInfo, and OnRegen, to its own object. A killed object is
/// destroyed, except the player's, whose death ends the run instead.
/// </summary>
public class Life : MonoBehaviour {
	public float hp = 100f;
	public float maxHp = 100f;
	public float regenChunk = 25f;
	public float regenDelay = 5f;
	public bool air = true;
	public float airDur = 30f;
	public float chokeDps = 10f;

	float airLeft = -1f;
	float lastDamage;
	bool dead;
	Player player;

	void Start() {
		player = GetComponent<Player>();
	}

	/// <summary>
	/// Outside a game (the results and the main menu after a run) air and health stand still.
	/// </summary>
	void Update() {
		if (dead || Global.mainState != MainState.game) return;
		if (player != null && player.containerObject != null) UpdateAir();

		// A damaged chunk fills up again after regenDelay seconds without damage; lost chunks stay lost.
		if (regenDelay > 0 && regenChunk > 0 && hp < maxHp && Time.time > lastDamage + regenDelay) {
			float top = Mathf.Min(maxHp, Mathf.Ceil(hp / regenChunk - 0.001f) * regenChunk);
			if (top > hp) {
				hp = top;
				gameObject.SendMessage("OnRegen", SendMessageOptions.DontRequireReceiver);
			}
			lastDamage = Time.time;
		}
	}

	float GetAirDur() {
		return airDur * Mathf.Max(1f, Upgrades.oxygenDur);
	}

	void UpdateAir() {
		float dur = GetAirDur();
		if (airLeft < 0) airLeft = dur;
		air = player.containerObject.container != null;
		if (air) {
			airLeft = Mathf.Min(dur, airLeft + Time.deltaTime * dur / 1.5f);
		} else {
			airLeft -= Time.deltaTime;
			if (airLeft <= 0) {
				airLeft = 0;
				Damage(chokeDps * Time.deltaTime, DamageReason.choked);
			}
		}
	}

	public float GetAirFrac() {
		if (airLeft < 0) return 1f;
		return Mathf.Clamp01(airLeft / GetAirDur());
	}

	public float GetMaxHp() {
		return maxHp;
	}

	public void AddChunks(int n) {
		if (dead) return;
		hp = Mathf.Min(maxHp, hp + n * regenChunk);
		gameObject.SendMessage("OnRegen", SendMessageOptions.DontRequireReceiver);
	}

	public void Damage(float damage, DamageReason reason) {
		Damage(new DamageInfo(damage, null, transform.position, reason));
	}

	public void Damage(float damage, DamageReason reason, GameObject damager) {
		Damage(new DamageInfo(damage, damager, PosOf(damager), reason));
	}

	/// <summary>
	/// noKick: the hit pushes nothing (flames).
	/// </summary>
	public void Damage(float damage, DamageReason reason, GameObject damager, bool noKick) {
		DamageInfo info = new DamageInfo(damage, damager, PosOf(damager), reason);
		if (noKick) info.kickForce = 0f;
		Damage(info);
	}

	public void Damage(float damage, DamageReason reason, Vector3 hitPoint) {
		Damage(new DamageInfo(damage, null, hitPoint, reason));
	}

	Vector3 PosOf(GameObject damager) {
		return damager != null ? damager.transform.position : transform.position;
	}

	void Damage(DamageInfo info) {
		if (dead) return;
		hp -= info.damage;
		lastDamage = Time.time;
		gameObject.SendMessage("OnDamage", info, SendMessageOptions.DontRequireReceiver);
		if (hp <= 0) Die(info);
	}

	public void Die(DamageInfo info) {
		if (dead) return;
		dead = true;
		hp = 0;
		gameObject.SendMessage("OnKill", info, SendMessageOptions.DontRequireReceiver);
		if (GetComponent<Player>() == null) Destroy(gameObject);
	}
}
