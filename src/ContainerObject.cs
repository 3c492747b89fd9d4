using UnityEngine;

/// <summary>
/// Ties an object to the container it is in. Each frame it takes the container's rotation and
/// gravity, and follows the object's position: leaving the container's tiles (with half a tile to
/// spare) moves it to the container it is now in, or to none in open space. It also applies the
/// object's own motion and tells the spawner that made it when it is gone.
/// </summary>
public class ContainerObject : MonoBehaviour {
	public Container container;
	[HideInInspector]
	public Quaternion rotationQuat = Quaternion.identity;
	[HideInInspector]
	public Quaternion rotationInvQuat = Quaternion.identity;
	[HideInInspector]
	public float rotationAngle;
	[HideInInspector]
	public float gravityStrength;
	public float gravityFactor = 1f;
	public float vertMotion;
	public Vector3 pushForce;
	public GameObject pfxGib;
	public float gibSpeed = 6f, gibDuration = 2f;

	GameObject spawner;
	bool paused;

	public void InitContainer(Container c) {
		SetContainer(c);
		if (c != null) transform.parent = c.content.transform;
		UpdateRotation();
	}

	void Update() {
		if (!IsIn(container, true)) {
			Container found = null;
			foreach (Container c in Container.containers) {
				if (IsIn(c, false)) { found = c; break; }
			}
			Transform oldContent = container != null ? container.content.transform : null;
			SetContainer(found);
			// Only objects that sat loose in the old content move along; others keep their parent.
			if (transform.parent == oldContent) transform.parent = found != null ? found.content.transform : null;
		}
		UpdateRotation();
	}

	/// <summary>
	/// pushForce is a world force, vertMotion a speed along the container's up. Both are used
	/// up by the rigidbodies below; without any, the object moves by them and they die down.
	/// </summary>
	void FixedUpdate() {
		if (paused || (vertMotion == 0f && pushForce == Vector3.zero)) return;
		Vector3 up = rotationQuat * Vector3.up;
		Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
		if (bodies.Length > 0) {
			foreach (Rigidbody r in bodies) {
				r.AddForce(pushForce);
				r.velocity += up * vertMotion;
			}
			pushForce = Vector3.zero;
			vertMotion = 0f;
			return;
		}
		transform.position += (pushForce + up * vertMotion) * Time.deltaTime;
		pushForce *= 0.9f;
		if (pushForce.sqrMagnitude < 0.01f) pushForce = Vector3.zero;
		vertMotion = Mathf.Max(0f, vertMotion - 10f * gravityStrength * gravityFactor * Time.deltaTime);
	}

	public void Pause() {
		paused = true;
		foreach (Rigidbody r in GetComponentsInChildren<Rigidbody>()) r.isKinematic = true;
	}

	public void Unpause() {
		paused = false;
		foreach (Rigidbody r in GetComponentsInChildren<Rigidbody>()) r.isKinematic = false;
	}

	/// <summary>
	/// Frees the pieces and sends them flying apart; after gibDuration the object shrinks away over
	/// one second and is destroyed.
	/// </summary>
	public void Gib() {
		Utils.Effect(pfxGib, transform.position, 3f, this);
		foreach (Rigidbody r in GetComponentsInChildren<Rigidbody>()) {
			r.isKinematic = false;
			r.constraints = RigidbodyConstraints.None;
			r.velocity = Rnd.insideUnitSphere * gibSpeed;
		}
		StartCoroutine(Utils.CDestroyAfter(gameObject, gibDuration, 1f));
	}

	public void SpawnText(string text, MessageType mt) {
		if (Global.hud == null) return;
		bool isPlayer = Global.player != null && Global.player.containerObject == this;
		Global.hud.SpawnText(text, mt, transform.position, rotationQuat * Vector3.up, isPlayer, 2f);
	}

	public void OnSpawned(GameObject _spawner) {
		spawner = _spawner;
	}

	void OnDestroy() {
		if (spawner == null) return;
		Spawner s = spawner.GetComponent<Spawner>();
		if (s != null) s.OnSpawnLost();
	}

	void SetContainer(Container c) {
		if (c == container) return;
		foreach (Interactive io in GetComponentsInChildren<Interactive>()) {
			if (container != null) container.RemoveInteractive(io);
			if (c != null) c.AddInteractive(io);
		}
		container = c;
		// The player's place sets the music, the sound of the room and the look of open space.
		if (Global.player != null && Global.player.containerObject == this) { Music.UpdateMusic(); Audio.SetEnv(c); Global.cam.SpaceEffect(c == null); }
	}

	/// <summary>
	/// In open space the last rotation is kept and gravity is off.
	/// </summary>
	void UpdateRotation() {
		gravityStrength = container != null ? 1f : 0f;
		if (container == null) return;
		rotationQuat = container.transform.rotation;
		rotationInvQuat = Quaternion.Inverse(rotationQuat);
		rotationAngle = rotationQuat.eulerAngles.z;
	}

	/// <summary>
	/// A container without tiles holds what it was given but takes nothing in.
	/// </summary>
	bool IsIn(Container c, bool staying) {
		if (c == null) return false;
		if (c.width <= 0 || c.height <= 0) return staying;
		float margin = staying ? 0.5f * Mathf.Max(c.tileWidth, c.tileHeight) : 0f;
		Bounds2 b = c.GetLocalBounds();
		b.Encapsulate(b.min - new Vector2(margin, margin));
		b.Encapsulate(b.max + new Vector2(margin, margin));
		return b.Contains(c.transform.InverseTransformPoint(transform.position));
	}
}
