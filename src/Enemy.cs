using UnityEngine;

/// <summary>
/// A mutant's tuning; nEnemies counts the living ones against the spawners' caps.
/// </summary>
public class Enemy : MonoBehaviour {
	public static int nEnemies;
	public static int nEnemiesMaxInside = 10;
	public static int nEnemiesMaxOutside = 20;

	public ResourceObject resourceObject;
	public bool isGoingToPlayer;
	public float credits = 1f;
	public float moveSpeedRun = 4f;
	public float meleeRepeat = 1f;
	public float meleeDamage = 10f;

	void Awake() {
		nEnemies++;
	}

	/// <summary>
	/// The dead mutant leaves its ragdoll in its pose, kicked by the killing hit.
	/// </summary>
	void OnKill(DamageInfo info) {
		GameObject go = Instantiate(Resource.Load("Weapons/Ragdoll"), transform.position, transform.rotation) as GameObject;
		ContainerObject cob = GetComponent<ContainerObject>();
		go.GetComponent<ContainerObject>().InitContainer(cob != null ? cob.container : null);
		Ragdoll r = go.GetComponent<Ragdoll>();
		r.TakeOverPose(transform, "Bip01", "Bip01 Pelvis");
		r.Kick(info);
	}

	/// <summary>
	/// A spawner's mutant is tuned for the danger of the spawner's container.
	/// </summary>
	void OnSpawned(GameObject spawner) {
		ContainerObject cob = spawner.GetComponent<ContainerObject>();
		if (cob != null && cob.container != null) Difficulty.AdjustEnemy(cob.container.danger, this);
	}

	void OnDestroy() {
		nEnemies--;
	}
}
