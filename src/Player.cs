using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's run: two weapon slots, ammo reserves, score and caps, salvaged cargo, postcards,
/// pain and looks. Slot arguments of the weapon getters count from the current slot: 0 is the
/// weapon in hand, 1 the other one.
/// </summary>
public class Player : MonoBehaviour {
	public Gun[] weaponsAvailable = new Gun[2];
	int mCurrentSlot;
	Gun mWieldNext;
	Dictionary<AmmoType, int> ammo = new Dictionary<AmmoType, int>();

	public int score;
	public int caps;
	public int destroyedSpawners;
	public int coffeeTrip;
	public List<Collectible> collected = new List<Collectible>();
	public List<Postcard> postcardsReceived = new List<Postcard>();
	public Highscore nextHighscore, nextHighscorePossible;

	public float pain;
	public float painFade = 1f;
	public float aimAnimationPos;
	public bool isAiming;
	public HatType hat;

	public bool radio = true;
	public bool rotatorLaser;
	public bool nailgunAuto;
	public bool sectorPassTaken;
	public SFX sfxBuy;

	public Life life;
	public Character character;
	public ContainerObject containerObject;
	public Clickable clickableUnderCursor;

	void Awake() {
		FindParts();
		if (weaponsAvailable[0] == null) weaponsAvailable[0] = new Gun(ResourceObject.weapon_blaster);
	}

	void Start() {
		FindParts();
		UpdateAppearance();
	}

	void FindParts() {
		if (life == null) life = GetComponent<Life>();
		if (character == null) character = GetComponent<Character>();
		if (containerObject == null) containerObject = GetComponent<ContainerObject>();
	}

	void OnKill(DamageInfo info) {
		Global.global0.PlayerDied();
	}

	void Update() {
		if (pain > 0) pain = Mathf.Max(0f, pain - painFade * Time.deltaTime);
	}

	void OnDamage(DamageInfo info) {
		if (life != null && life.regenChunk > 0) pain = Mathf.Clamp01(pain + 0.5f * info.damage / life.regenChunk);
	}

	public int GetCurrentPrimarySlot() {
		// A gun handed out by Wield becomes current once it has been put into a slot.
		if (mWieldNext != null) {
			int i = System.Array.IndexOf(weaponsAvailable, mWieldNext);
			if (i >= 0) mCurrentSlot = i;
			mWieldNext = null;
		}
		return mCurrentSlot;
	}

	public Gun GetCurrentWeapon() {
		return GetCurrentWeapon(0);
	}

	public Gun GetCurrentWeapon(int slot) {
		return weaponsAvailable[(GetCurrentPrimarySlot() + slot) % 2];
	}

	public Gun GetCurrentOtherWeapon() {
		return GetCurrentWeapon(1);
	}

	/// <summary>
	/// Makes the gun for a weapon taken up; the caller puts it into a slot. slot 0 takes it into
	/// the hand, 1 keeps it as the other weapon. A loaded gun comes with a full clip, otherwise
	/// with an empty one.
	/// </summary>
	public Gun Wield(int slot, ResourceObject weapon, bool loaded) {
		Gun g = new Gun(weapon);
		if (!loaded) g.ammoInClip = 0;
		mWieldNext = slot == 0 ? g : null;
		return g;
	}

	public void SwitchPrimaryWeaponWith(ResourceObject weapon) {
		weaponsAvailable[GetCurrentPrimarySlot()] = new Gun(weapon);
	}

	public int AskAmmo(AmmoType type) {
		if (type == AmmoType.infinite) return 999;
		int n;
		return ammo.TryGetValue(type, out n) ? n : 0;
	}

	public void AddAmmo(AmmoType type, int n) {
		if (type == AmmoType.infinite) return;
		ammo[type] = AskAmmo(type) + n;
	}

	public Vector3 GetAimSourceOffset() {
		return new Vector3(character != null && character.turned ? -0.2f : 0.2f, 1.2f, 0f);
	}

	public void SetHat(HatType h) {
		hat = h;
		UpdateAppearance();
	}

	/// <summary>
	/// Shows the child named "hat_" plus the current hat's name and hides the other hats' children.
	/// </summary>
	public void UpdateAppearance() {
		foreach (HatType h in System.Enum.GetValues(typeof(HatType))) {
			Transform t = Utils.FindRecursive(transform, "hat_" + h);
			if (t == null) continue;
			foreach (Renderer r in t.GetComponentsInChildren<Renderer>()) r.enabled = h == hat;
		}
	}
}
