/*
 * Runs a physics ragdoll's life. Start prunes empty leaf transforms, turns off built-in gravity
 * and starts three coroutines: one freezes the body after stillDelay, one removes it after
 * disappearDelay, and one swaps materials to fadeMat. Until it is frozen, FixedUpdate applies
 * gravity along the ContainerObject's rotation. TakeOverPose copies a source pose and Kick pushes
 * the body.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ragdoll : MonoBehaviour {
	public bool noBones = false;
	bool still;

	public float disappearDelay = 2f;
	public Material fadeMat;

	public float kickForceFactor = 1;

	public float stillDelay = 5f;
	public float fadeToMatDelay = 1000f;
	public float fadeToMatDur = 2f;

	void Start () {
		CullEmptyLeaves(transform);
		FixRigidBodies(transform);
		StartCoroutine(CStill());
		StartCoroutine(CDeath());
		StartCoroutine(CFade());
	}

	/// <summary>
	/// Works from the leaves upward. Destroy takes effect later, so childCount still counts
	/// children removed in this pass, and the return values are subtracted. A node whose only child
	/// is an empty leaf then counts 1-1=0 and is removed too, unless it has a renderer or collider.
	/// </summary>
	int CullEmptyLeaves(Transform t) {
		int deleted = 0;
		foreach(Transform t2 in t) {
			deleted += CullEmptyLeaves(t2);
		}

		if(t.childCount-deleted == 0
		&& t.GetComponent<Renderer>() == null
		&& t.GetComponent<Collider>() == null) {
			Destroy(t.gameObject);
			return 1;
		}
		else
			return 0;
	}
	
	void FixRigidBodies(Transform t) {
		Rigidbody r = t.GetComponent<Rigidbody>();
		if(r != null)
			r.useGravity = false;
		foreach(Transform t2 in t) {
			FixRigidBodies(t2);
		}
	}

	public void TakeOverPose(Transform t, string t_top, string skip_to_child) {
		if(noBones)
			return;
		
		Transform l_t = Utils.FindRecursive(t, t_top);
		// Finds t_top under the source, then skip_to_child under both hierarchies, and copies from
		// there down.
		TakeOverPose(Utils.FindRecursive(transform, skip_to_child),
			Utils.FindRecursive(l_t, skip_to_child));
	}
	
	static void TakeOverPose(Transform tTo, Transform tFrom) {
		if(tTo == null || tFrom == null)
			return;
		tTo.position = tFrom.position;
		tTo.rotation = tFrom.rotation;
		foreach(Transform child in tTo) {
			// Children are matched by name, and any bone without a counterpart is skipped along
			// with its subtree.
			TakeOverPose(child, tFrom.Find(child.name));
		}
	}

	public void Kick(DamageInfo damageInfo) {
		Vector3 force = new Vector3();

		if(damageInfo.damager == null) {
			// no specific direction? just randomize!
			force.x = Rnd.Range(-1f, 1f);
			force.y = Rnd.Range(-1f, 1f);
		}
		else {
			// kick from the "damager" obj position
			Vector3 dir = transform.position - damageInfo.damager.transform.position;
			dir.z = 0;
			dir.Normalize();
			force.x = dir.x;
			force.y = dir.y;
		}

		// Example: with a damager straight to the left, the force before scaling is (1, 0, -0.5),
		// scaled by kickForce, kickForceFactor and a random 0.7–1.3.
		force.z = -0.5f;

		ContainerObject co = GetComponent<ContainerObject>();

		float randFact = Rnd.Range(0.7f, 1.3f);

		if(co) {
			co.pushForce += force * damageInfo.kickForce * kickForceFactor * randFact;
		}
		else {
			rigidbody.AddForce(force * damageInfo.kickForce * kickForceFactor * randFact);
		}
	}

	void FixedUpdate() {
		// enough to be still
		if(!still) {
			if(noBones)
				return;
			ContainerObject co = GetComponent<ContainerObject>();
			Transform t = Utils.FindRecursive(transform, "Bip01 Pelvis");
			if(t == null) {
				Debug.LogWarning("Ragdoll.fixedupdate (" + name + "): " +
					"couldn't find Bip01 Pelvis");
				return;
			}
			Component[] rigidbodies = t.GetComponentsInChildren( typeof( Rigidbody ) );
			foreach(Rigidbody r in rigidbodies) {
				// don't make us fall faster inside switches
				Vector3 vel = co.rotationInvQuat * r.velocity;
				vel += new Vector3(0, -1, 0) * co.gravityStrength * co.gravityFactor / 10f;
				vel = co.rotationQuat * vel;
				r.velocity = vel;
			}
		}
	}

	IEnumerator CStill() {
		yield return new WaitForSeconds(stillDelay);

		// Freezing waits until a container is assigned.
		while(GetComponent<ContainerObject>().container == null) {
			// wait until gravity is on
			yield return null;
		}

		Transform t = Utils.FindRecursive(transform, "Bip01 Pelvis");
		if(t == null) {
			Debug.LogWarning("Ragdoll.fixedupdate (" + name + "): " +
			                 "couldn't find Bip01 Pelvis");
			yield break;
		}
		Component[] rigidbodies = t.GetComponentsInChildren( typeof( Rigidbody ) );
		foreach(Rigidbody r in rigidbodies) {
			r.constraints = RigidbodyConstraints.FreezeRotationX
						| RigidbodyConstraints.FreezeRotationY
						| RigidbodyConstraints.FreezeRotationZ
						| RigidbodyConstraints.FreezePositionX
						| RigidbodyConstraints.FreezePositionY
						| RigidbodyConstraints.FreezePositionZ;
		}

		ContainerObject c_ob = GetComponent<ContainerObject>();
		c_ob.Pause(); // even if it's not visible
		// Setting this stops the gravity applied in FixedUpdate.
		still = true;
	}

	IEnumerator CDeath() {
		// A negative delay keeps the ragdoll for good.
		if(disappearDelay < 0)
			yield break;

		ContainerObject cob = GetComponent<ContainerObject>();
		if(cob) {
			yield return cob.StartCoroutine(
				Utils.CDestroyAfter(gameObject, disappearDelay, 1f));
		}
		else {
			yield return new WaitForSeconds(disappearDelay);
			Destroy(gameObject);
		}
	}

	IEnumerator CFade() {
		List<Renderer> rends = new List<Renderer>();
		GatherRenderers(transform, ref rends);
		yield return new WaitForSeconds(fadeToMatDelay);
		if(rends.Count > 0) {
			// The swaps are spread over fadeToMatDur; for example, 2 seconds with 4 renderers
			// gives one swap every 0.5 seconds. Renderers destroyed while waiting are skipped.
			float mat_time = fadeToMatDur / rends.Count;
			foreach(Renderer r in rends) {
				if(r != null) {
					r.material = fadeMat;
					yield return new WaitForSeconds(mat_time);
				}
			}
		}
	}

	void GatherRenderers(Transform t, ref List<Renderer> list) {
		foreach(Transform t_ in t) {
			GatherRenderers(t_, ref list);
		}
		if(t.gameObject.renderer)
			list.Add(t.gameObject.renderer);
	}
}
