using UnityEngine;

public class Bullet : MonoBehaviour {
	public GameObject shooter;
	public float damage = 10f;
	private Vector3 prevPos;
	
	void Awake() {
		this.prevPos = this.transform.position;
	}
	
	void OnShot(GameObject s) {
		this.shooter = s;
	}

	/// <summary>
	/// Casts along the path covered since the last physics step, so a fast bullet cannot pass
	/// through a collider between steps.
	/// </summary>
	void FixedUpdate() {
		Vector3 newPos = this.transform.position;
		
		this.CheckHit(this.prevPos, newPos);
		
		this.prevPos = newPos;
	}
	
	void CheckHit(Vector3 pos1, Vector3 pos2) {
		RaycastHit hit;
		if (Physics.Linecast(pos1, pos2, out hit)) {
			GameObject go = hit.collider.gameObject;
			if (go != this.shooter) {
				// Every collider crossed, except the shooter, must carry a Life component.
				go.GetComponent<Life>().Damage(damage, DamageReason.shot, hit.point);
			}
			
			// The next cast starts 0.1 units past the hit, so the same surface is not hit again
			// and everything further along the path is also checked; a hit within 0.1 of the end
			// ends the path (a start past the end would cast back onto the same surface).
			Vector3 dir = pos2 - pos1;
			dir.Normalize();
			dir *= 0.1f;
			
			if ((pos2 - hit.point).magnitude > 0.1f) this.CheckHit(hit.point + dir, pos2);
		}
	}
}
