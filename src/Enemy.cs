using UnityEngine;

/// <summary>
/// A mutant. In the player's container (or out in space, as SpaceEnemy marks one) it runs at the
/// player and strikes it every meleeRepeat seconds, where its strike clip sends Damage when it has
/// one; walls stop it as they stop the player, and a hit may make it stumble. nEnemies counts the
/// living ones against the spawners' caps.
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
	public float meleeReach = 1.2f;
	public SFX sfxIdle, sfxEnraged, sfxStep;

	float danger, nextMelee, nextSound, nextStep, stumbleEnd;

	void Awake() {
		nEnemies++;
	}

	void Update() {
		isGoingToPlayer = false;
		if (Global.mainState != MainState.game) return;
		Player p = Global.player;
		ContainerObject cob = GetComponent<ContainerObject>();
		isGoingToPlayer = GetComponent<SpaceEnemy>() != null || (cob.container != null && cob.container == p.containerObject.container);
		if (Time.time >= nextSound) {
			nextSound = Time.time + Rnd.Range(2f, 5f);
			if (isGoingToPlayer) Audio.PlaySFX(audio, sfxEnraged, AudioGroup.enemy_idle_enraged);
			else Audio.PlaySFX(audio, sfxIdle, AudioGroup.enemy_idle);
		}
		if (!isGoingToPlayer || Time.time < stumbleEnd) return;
		Vector3 d = p.transform.position - transform.position;
		d.z = 0f;
		Vector3 right = cob.rotationQuat * Vector3.right;
		Vector3 dir = cob.container != null ? right * Mathf.Sign(Vector3.Dot(d, right)) : d.normalized;
		Vector3 step = dir * moveSpeedRun * Time.deltaTime;
		if (d.magnitude < meleeReach) {
			if (Time.time < nextMelee) return;
			nextMelee = Time.time + meleeRepeat;
			if (animation != null) animation.Play();
			else AnimEvent_Damage();
		} else if (Vector3.Dot(d, dir) > 0.7f && !Physics.Raycast(transform.position, step, step.magnitude + 0.5f, Layer.Mask(LC.platform, LC.hull))) {
			transform.position += step;
			if (Time.time < nextStep) return;
			nextStep = Time.time + 0.3f;
			Audio.PlaySFX(audio, sfxStep, AudioGroup.enemy_footsteps);
		}
	}

	/// <summary>
	/// The strike lands if the player is still within reach.
	/// </summary>
	void AnimEvent_Damage() {
		Vector3 d = Global.player.transform.position - transform.position;
		d.z = 0f;
		if (d.magnitude < meleeReach) Global.player.life.Damage(meleeDamage, DamageReason.melee, gameObject);
	}

	/// <summary>
	/// A hit that pushes (not a flame's or acid's burn) may make it stumble for half a second.
	/// </summary>
	void OnDamage(DamageInfo info) {
		if (info.kickForce > 0f && !Difficulty.EnemyShouldntStumble(danger)) stumbleEnd = Time.time + 0.5f;
	}

	/// <summary>
	/// The dead mutant leaves its ragdoll in its pose, kicked by the killing hit, and counts for
	/// Steam's killed stat.
	/// </summary>
	void OnKill(DamageInfo info) {
		Steam.AddStat(SteamStat.killed, 1);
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
		if (cob == null || cob.container == null) return;
		danger = cob.container.danger;
		Difficulty.AdjustEnemy(danger, this);
	}

	void OnDestroy() {
		nEnemies--;
	}
}
