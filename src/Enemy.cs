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

	void OnDestroy() {
		nEnemies--;
	}
}
