/*
 * Fits a particle effect to a gravity direction and strength, given by Init or else taken from the
 * player's container at Start. It rotates and scales legacy ParticleAnimator forces, scales
 * ParticleSystem gravity modifiers, rotates the listed transforms, and can destroy the object
 * after a delay.
 */
using UnityEngine;

public class Particles : MonoBehaviour
{
	public bool useContainerGravity = true;
	public float destroyAfter;

	public Transform[] transformsToRotate;

	private Quaternion gravityRot;
	private float gravityStrength;

	private bool initDone;
	

	/// <summary>
	/// Called before Start to set the gravity. Without it, or when useContainerGravity is off,
	/// Start takes the player's container gravity.
	/// </summary>
	public void Init(Quaternion _gravityRot, float _gravityStrength)
	{
		if(useContainerGravity)
		{
			gravityRot = _gravityRot;
			gravityStrength = _gravityStrength;
			initDone = true;
		}
	}
	
	public void Start()
	{
		if(!initDone)
		{
			gravityRot = Global.player.containerObject.rotationQuat;
			gravityStrength = Global.player.containerObject.gravityStrength;
		}

		if(useContainerGravity)
		{
			ParticleAnimator[] anims = GetComponentsInChildren<ParticleAnimator>();
			foreach(ParticleAnimator pa in anims)
			{
				// The force is rotated into the gravity frame and then scaled; strength 2 doubles
				// it.
				pa.force = gravityRot * pa.force * gravityStrength;
			}

			ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>();
			foreach(ParticleSystem ps in pss)
			{
				ps.gravityModifier *= gravityStrength;
			}
		}

		// These rotate even with useContainerGravity off, using the player's container rotation.
		if(transformsToRotate != null)
		{
			foreach(Transform t in transformsToRotate)
			{
				if(t != null) t.rotation *= gravityRot;
			}
		}

		// Zero or a negative value keeps the object alive.
		if(destroyAfter > 0f)
		{
			StartCoroutine(Utils.CDestroyAfter(gameObject, destroyAfter, 0f));
		}
	}
}
