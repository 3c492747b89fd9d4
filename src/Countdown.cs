using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A blast: a self-destruct counts down once triggered, a mine goes off when it is killed. It
/// hurts every Life within radius (the player less by its blast protection) and removes its own
/// object.
/// </summary>
public class Countdown : MonoBehaviour {
	public float duration = 3f;
	public float radius = 4f;
	public float damage = 100f;
	public SFX sfxBlast;
	bool triggered, blasted;

	public void Trigger() {
		if (triggered) return;
		triggered = true;
		StartCoroutine(CCountdown());
	}

	IEnumerator CCountdown() {
		yield return new WaitForSeconds(duration);
		Blast();
	}

	void OnKill(DamageInfo info) {
		Blast();
	}

	void Blast() {
		if (blasted) return;
		blasted = true;
		if (sfxBlast != null) Audio.PlaySFX(sfxBlast, transform.position);
		Global.cam.Shake(transform.position, radius, radius * 4f, 0.5f, 1f);
		List<Life> hit = new List<Life>();
		int kills = 0;
		foreach (Collider c in Physics.OverlapSphere(transform.position, radius, ~0)) {
			Life l = c.GetComponent<Life>();
			if (l == null || hit.Contains(l) || l.gameObject == gameObject) continue;
			hit.Add(l);
			l.Damage(l.GetComponent<Player>() != null ? damage / Upgrades.blastProtection : damage, DamageReason.blasted, gameObject);
			if (l.hp <= 0f && l.GetComponent<Enemy>() != null) kills++;
		}
		Steam.Check(Achievement.multikill, kills);
		Destroy(gameObject);
	}
}
