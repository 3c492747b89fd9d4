using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's run: two weapon slots, ammo reserves, score and caps, salvaged cargo, postcards,
/// pain and looks. Slot arguments of the weapon getters count from the current slot: 0 is the
/// weapon in hand, 1 the other one.
/// </summary>
public class Player : MonoBehaviour {
	public Gun[] weaponsAvailable = new Gun[2];
	int currentSlot;
	Gun wieldNext;
	float nextShot;
	float reloadEnd;
	float vertSpeed;
	int drinkChunks;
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
	public float walkSpeed = 4f;
	public float jumpHeight = 1.2f;
	public float reloadDuration = 1f, strikeDamage = 25f;
	public float aimAnimationPos;
	public bool isAiming;
	public HatType hat;

	public bool radio = true;
	public bool rotatorLaser;
	public bool nailgunAuto;
	public bool sectorPassTaken;
	public SFX sfxBuy, sfxStep = new SFX();

	public Life life;
	public Character character;
	public ContainerObject containerObject;
	public Clickable clickableUnderCursor;

	void Awake() {
		FindParts();
		if (weaponsAvailable[0] == null) weaponsAvailable[0] = new Gun(ResourceObject.weapon_blaster);
		// The figure's clips send FootStep while walking, and Drink then Throw for a snack.
		gameObject.AddComponent<AnimationEvents>();
		gameObject.AddComponent<Animation>();
		foreach (string clip in new string[] { "walk", "drink" }) animation.AddClip(Resources.Load("Player/" + clip) as AnimationClip, clip);
		sfxStep.audioClips = new AudioClip[] { Resources.Load("Sounds/step") as AudioClip };
	}

	void Start() {
		UpdateAppearance();
		Highscore.table = Database.GetHighscores(Global.worldName);
	}

	void FindParts() {
		if (character == null) character = GetComponent<Character>();
		if (containerObject == null) containerObject = GetComponent<ContainerObject>();
	}

	void OnKill(DamageInfo info) {
		Global.hud.ShowMessage(Text.Get("HUD_DEAD"), Global.global0.deathDelay);
		Global.global0.PlayerDied();
	}

	void Update() {
		if (pain > 0) pain = Mathf.Max(0f, pain - painFade * Time.deltaTime);
		UpdateWeapons();
		UpdateInteraction();
		// The score counts now; the cargo carried adds to it only if it makes it back home.
		nextHighscore = Highscore.Next(score);
		nextHighscorePossible = Highscore.Next(score + Utils.CargoToScore(collected.Count - Container.GetStartContainer().nCargoStored));
		if (Global.mainState == MainState.game) {
			float walk = (Controls.IsDown(Key.right) ? 1f : 0f) - (Controls.IsDown(Key.left) ? 1f : 0f);
			if (walk != 0f) character.turned = walk < 0f;
			// Walls and floors stop the walk; a drilled hole lets it through.
			Vector3 step = containerObject.rotationQuat * new Vector3(walk * walkSpeed * Upgrades.moveSpeed * Time.deltaTime, 0f, 0f);
			if (walk != 0f && !Physics.Raycast(transform.position, step, step.magnitude + 0.3f, Layer.Mask(LC.platform, LC.hull))) transform.position += step;
			if (walk != 0f) animation.Blend("walk");
			else animation.Stop("walk");
			UpdateJump();
			float zoom = (Controls.IsDown(Key.zoom_out) ? 1f : 0f) - (Controls.IsDown(Key.zoom_in) ? 1f : 0f);
			if (zoom != 0f) Global.cam.SetZoom(Global.cam.GetZoom() * (1f + zoom * Time.deltaTime));
		}
	}

	/// <summary>
	/// The jump key leaves the floor for jumpHeight (raised by its upgrade); in a container its
	/// gravity brings the player down onto the floor row again, and the ceiling row stops the rise.
	/// Out in space the player keeps its height.
	/// </summary>
	void UpdateJump() {
		Container c = containerObject.container;
		if (c == null) {
			vertSpeed = 0f;
			return;
		}
		Vector3 local = c.transform.InverseTransformPoint(transform.position);
		float floor = c.tileHeight + 0.5f, top = (c.height - 1) * c.tileHeight - 0.9f;
		vertSpeed -= 10f * containerObject.gravityStrength * Time.deltaTime;
		local.y += vertSpeed * Time.deltaTime;
		if (local.y > top) {
			local.y = top;
			vertSpeed = 0f;
		}
		if (local.y <= floor) {
			local.y = floor;
			vertSpeed = 0f;
			if (Controls.WasPressed(Key.jump)) {
				vertSpeed = Mathf.Sqrt(20f * jumpHeight * Upgrades.jumpHeight);
				Checklist.ActionDone(DoneEvent.jumped);
			}
		}
		transform.position = c.transform.TransformPoint(local);
	}

	void AnimEvent_FootStep() {
		Audio.PlaySFX(audio, sfxStep);
	}

	/// <summary>
	/// A snack is drunk: its health comes at the clip's Drink event, and the empty can is thrown
	/// towards the aim at its Throw event.
	/// </summary>
	public void Drink(int chunks) {
		drinkChunks += chunks;
		animation.Blend("drink");
	}

	void AnimEvent_Drink() {
		life.AddChunks(drinkChunks);
		drinkChunks = 0;
	}

	void AnimEvent_Throw() {
		Vector3 from = transform.position + GetAimSourceOffset();
		GameObject can = Instantiate(Resource.Load("Weapons/can"), from, Quaternion.identity) as GameObject;
		can.rigidbody.velocity = (Global.hud.aimTarget - from).normalized * 10f;
		Destroy(can, 5f);
	}

	/// <summary>
	/// In a game the player touches the nearest enabled interactive of its container within a tile
	/// (OnTouch, OnTrigger) and the HUD shows its prompt while it has one; with a prompt the use key
	/// sends its action. A doomed interactive goes after that.
	/// </summary>
	void UpdateInteraction() {
		Container c = containerObject.container;
		if (Global.mainState != MainState.game || c == null) return;
		Interactive io = null;
		float dist = c.tileWidth;
		foreach (Interactive i in c.interactives) {
			if (i == null || i.disabled) continue;
			Vector3 d = i.transform.position - transform.position;
			d.z = 0f;
			if (d.magnitude <= dist) { io = i; dist = d.magnitude; }
		}
		Global.hud.SetContextAction(io == null ? null : new ContextAction(io.gameObject, Vector3.zero, io.action, io.message, null));
		if (io == null) return;
		io.SendMessage("OnTouch", this, SendMessageOptions.DontRequireReceiver);
		io.SendMessage("OnTrigger", SendMessageOptions.DontRequireReceiver);
		if (Global.hud.contextAction != null && Global.hud.contextAction.message == string.Empty) Global.hud.SetContextAction(null);
		if (Global.hud.contextAction != null && Controls.WasPressed(Key.use)) io.SendMessage(io.action, this);
		if (io.doomed) Destroy(io);
	}

	/// <summary>
	/// In a game the player aims at the HUD's aim target: a Clickable under it is hovered and
	/// clicked by the shoot key, else the shoot key fires the gun in hand (the nailgun with autofire
	/// while held); the switch key changes guns, and the reload key refills the clip after a time
	/// that its upgrade shortens. The tool strikes a crate or enemy within reach of the aim with the
	/// fist, else it drills the wall or floor there.
	/// </summary>
	void UpdateWeapons() {
		isAiming = Global.mainState == MainState.game;
		if (!isAiming) return;
		Vector3 from = transform.position + GetAimSourceOffset(), to = Global.hud.aimTarget;
		Clickable hover = null;
		foreach (Collider c in Physics.OverlapSphere(to, 0.3f, Layer.Mask(LC.clickable))) if (hover == null) hover = c.GetComponent<Clickable>();
		if (hover != clickableUnderCursor) {
			if (clickableUnderCursor != null) clickableUnderCursor.SetHover(false);
			if (hover != null) hover.SetHover(true);
			clickableUnderCursor = hover;
		}
		Gun w = GetCurrentWeapon();
		if (Controls.WasPressed(Key.weapon_switch) && GetCurrentOtherWeapon() != null) {
			currentSlot = 1 - GetCurrentPrimarySlot();
			reloadEnd = 0f;
		}
		else if (Controls.WasPressed(Key.reload) && reloadEnd == 0f && w.ammoInClip < w.clipSize) reloadEnd = Time.time + reloadDuration / Upgrades.reloadSpeed;
		else if (reloadEnd > 0f) {
			if (Time.time >= reloadEnd) {
				reloadEnd = 0f;
				w.Reload(this);
			}
		}
		else if (Controls.WasPressed(Key.shoot) && hover != null) hover.Click();
		else if (Controls.WasPressed(Key.shoot) || (nailgunAuto && w.resourceType == ResourceObject.weapon_nailgun && Controls.IsDown(Key.shoot) && Time.time >= nextShot)) {
			w.Fire(this, from, to);
			nextShot = Time.time + 0.1f;
		}
		RaycastHit hit;
		if (Controls.WasPressed(Key.tool) && Physics.Raycast(from, to - from, out hit, 2f, Layer.Mask(LC.box, LC.enemy, LC.enemy_hit)))
			hit.collider.GetComponent<Life>().Damage(strikeDamage * Upgrades.meleeStrength, DamageReason.melee, gameObject);
		else if (Controls.IsDown(Key.tool) && Physics.Raycast(from, to - from, out hit, 2f, Layer.Mask(LC.platform, LC.hull)) && hit.collider.GetComponent<Life>() != null)
			hit.collider.GetComponent<Life>().Damage(50f * Upgrades.drillSpeed * Time.deltaTime, DamageReason.drilled, gameObject);
	}

	void OnDamage(DamageInfo info) {
		if (life != null && life.regenChunk > 0) pain = Mathf.Clamp01(pain + 0.5f * info.damage / life.regenChunk);
	}

	public int GetCurrentPrimarySlot() {
		// A gun handed out by Wield becomes current once it has been put into a slot.
		if (wieldNext != null) {
			int i = System.Array.IndexOf(weaponsAvailable, wieldNext);
			if (i >= 0) currentSlot = i;
			wieldNext = null;
		}
		return currentSlot;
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
		wieldNext = slot == 0 ? g : null;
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
