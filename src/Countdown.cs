using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A self-destruct: once triggered it counts down, then blasts every Life within radius and
/// removes its own object.
/// </summary>
public class Countdown : MonoBehaviour {
	public float duration = 3f;
	public float radius = 4f;
	public float damage = 100f;
	public SFX sfxBlast;
	bool triggered;

	public void Trigger() {
		if (triggered) return;
		triggered = true;
		StartCoroutine(CCountdown());
	}

	IEnumerator CCountdown() {
		yield return new WaitForSeconds(duration);
		if (sfxBlast != null) Audio.PlaySFX(sfxBlast, transform.position);
		Global.cam.Shake(transform.position, radius, radius * 4f, 0.5f, 1f);
		List<Life> hit = new List<Life>();
		foreach (Collider c in Physics.OverlapSphere(transform.position, radius, ~0)) {
			Life l = c.GetComponent<Life>();
			if (l == null || hit.Contains(l) || l.gameObject == gameObject) continue;
			hit.Add(l);
			l.Damage(damage, DamageReason.blasted, gameObject);
		}
		Destroy(gameObject);
	}
}
