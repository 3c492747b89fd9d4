/*
 * Drives the camera each frame. Update decays screen shake, runs automatic zoom and places the
 * audio listener. LateUpdate then positions and rotates the camera: it follows the target
 * container with a head bob, or, when there is no target or console view is on, it eases toward
 * the console pose, the menu attachment or another attachment. After that it adds aim tilt and
 * scrolls the sky offsets. Zoom is the negative z of targetOffset; SetZoom, AutoZoom and the
 * listener's placement all read or write it.
 */
using UnityEngine;
using System.Collections;

public class Cam : MonoBehaviour {
	public ContainerObject target;
	
	/// <summary>
	/// Offset from the target in the target's rotated frame; its z is the zoom, which SetZoom keeps
	/// between -maxZoom and -2.8.
	/// </summary>
	public Vector3 targetOffset = new Vector3(0f, 3f, -10f);
	public float rotationDrag = 0.99f;
	
	/// <summary>
	/// Copy of the inspector offset, restored by Init so each new target starts at the default
	/// zoom.
	/// </summary>
	private Vector3 initTargetOffset;
	private float currentRotation;
	private float desiredRotation;
	
	/// <summary>
	/// Shake state: the current random offset, the remaining seconds, the strength scale, and the
	/// time at which a new offset is picked.
	/// </summary>
	private Vector3 shakeOffset = Vector3.zero;
	private float shakeDuration;
	private float shakeStrength;
	private float shakeNext;
	
	public float maxZoom = 600f;
	/// <summary>
	/// Zoom speed used by Update; 0 means no automatic zoom is running.
	/// </summary>
	private float autoZoom;
	private float autoZoomEnd;
	
	public Transform listener;
	/// <summary>
	/// Set by SetZoom when zoomed out past 80% of maxZoom; Update then moves the listener far away.
	/// </summary>
	private bool tooFarForSound;
	
	/// <summary>
	/// Aim tilt in degrees, from -10 to 10 on each axis, as set by SetAimTilt.
	/// </summary>
	private Vector2 aimTilt;
	private Vector2 currentTilt;
	
	/// <summary>
	/// Sky scroll offset; each component is wrapped with % 1 so it stays between -1 and 1.
	/// </summary>
	private Vector2 flyOffset = Vector2.zero;
	
	public Transform skyBox;
	
	/// <summary>
	/// Angle taken from the target's container; it is kept from the last container that had one.
	/// </summary>
	private float targetRotationOffset;
	
	private Container targetCurrentContainer;
	
	[HideInInspector]
	public Vector2 flyDirection;
	
	/// <summary>
	/// Transform the camera follows when there is no target; attachmentDirect chooses snapping over
	/// easing.
	/// </summary>
	private Transform attachment;
	private bool attachmentDirect;
	
	
	private bool mConsoleView;
	[HideInInspector]
	public bool consoleViewStatic;
	
	[HideInInspector]
	public bool useConsoleCamera;
	
	private Vector3 consolePosition;
	private Quaternion consoleRotation;
	
	public PostEffect_Gamma effectGamma;
	public Vignetting effectVignetting;
	public PostEffect_Bloom effectBloom;
	private bool mVignettingOn;
	private bool mBloomOn;
	
	/// <summary>
	/// The offset is captured here, before Init or SetZoom can change it; the post effects are
	/// looked up by component name.
	/// </summary>
	void Awake() {
		this.initTargetOffset = this.targetOffset;
		
		this.effectGamma = base.GetComponent("PostEffect_Gamma") as PostEffect_Gamma;
		this.effectVignetting = base.GetComponent("Vignetting") as Vignetting;
		this.effectBloom = base.GetComponent("PostEffect_Bloom") as PostEffect_Bloom;
	}
	
	public void Init(ContainerObject _target) {
		this.target = _target;
		
		this.targetOffset = this.initTargetOffset;
	}
	
	/// <summary>
	/// Snaps to the attachment's local position right away; LateUpdate keeps following it from then
	/// on.
	/// </summary>
	public void Attach(Transform t, bool direct) {
		this.attachment = t;
		if (t != null) base.transform.localPosition = t.localPosition;
		this.attachmentDirect = direct;
	}
	
	public void SetConsoleView(Vector3 pos, Quaternion rot) {
		this.consolePosition = pos;
		this.consoleRotation = rot;
		this.useConsoleCamera = true;
	}
	/// <summary>
	/// Each change clears consoleViewStatic so LateUpdate eases the camera again. Entering console
	/// view clears the HUD console screen; leaving it shows monitor0's render texture if that
	/// monitor exists.
	/// </summary>
	public bool consoleView {
		get { return this.mConsoleView; }
		set {
			this.mConsoleView = value; 
			this.consoleViewStatic = false;
			if (Global.hud != null) {
				if (this.mConsoleView) {
					Global.hud.SetConsoleScreen(null);
				}
				else if (Monitor.monitor0 != null) {
					Global.hud.SetConsoleScreen(Monitor.monitor0.rtScreen);
				}
			}
		}
	}
	
	
	void Update() {
		// Shake
		if (this.shakeDuration > 0) {
			this.shakeDuration -= Time.deltaTime;
			if (Time.time > shakeNext) {
				// The offset is a random point in a sphere of radius shakeStrength times the
				// remaining duration, so the amplitude falls off linearly. It is refreshed every
				// 0.02 s rather than every frame.
				this.shakeOffset = Rnd.insideUnitSphere * this.shakeStrength * this.shakeDuration;
				this.shakeNext = Time.time + 0.02f;
			}
			if (this.shakeDuration <= 0) {
				this.shakeOffset = Vector3.zero;
			}
		}
		
		// Zoom
		if (this.autoZoom != 0) {
			// Zoom changes by a fraction of itself each frame. With z -10, autoZoom 1 and a frame
			// time of 0.02 s, z becomes -9.8. A positive speed moves z toward 0 until it passes
			// autoZoomEnd from below; a negative speed moves it away until it passes from above.
			this.SetZoom(GetZoom() * (1.0f - Time.deltaTime * this.autoZoom));
			if ((this.autoZoom > 0 && GetZoom() > this.autoZoomEnd) || (this.autoZoom < 0 && GetZoom() < this.autoZoomEnd)) {
				this.SetZoom(this.autoZoomEnd);
				this.autoZoom = 0;
			}
		}
		
		// Shift listener
		if (tooFarForSound) listener.position = new Vector3(0f, 0f, this.maxZoom * 10f);
		else {
			Vector3 pos = this.transform.position;
			// The listener uses the camera's x and y but only half its z.
			pos.z *= 0.5f;
			listener.position = pos;
			listener.localRotation = this.transform.localRotation;
		}
	}
	
	public bool vignettingOn {
		get { return this.mVignettingOn; }
		set {
			this.mVignettingOn = value;
			// mVignettingOn keeps the requested state; the effect itself is only enabled above
			// quality level 0.
			this.effectVignetting.enabled = value && (QualitySettings.GetQualityLevel() > 0);
		}
	}
	public bool bloomOn {
		get { return this.mBloomOn; }
		set { this.mBloomOn = value; this.effectBloom.enabled = value && (QualitySettings.GetQualityLevel() > 0); }
	}
	
	/// <summary>
	/// Any running fade is stopped first so two fades never write intensity at once; starting it by
	/// name is what lets StopCoroutine find it.
	/// </summary>
	public void SpaceEffect(bool enable) {
		StopCoroutine("CSpaceEffect");
		effectVignetting.chromaticAberration = 0f;
		effectVignetting.blurSpread = 2f;
		StartCoroutine("CSpaceEffect", enable);
	}
	private IEnumerator CSpaceEffect(object enable) {
		float f;
		float cur = effectVignetting.intensity;
		// Enabling raises intensity by 1 per second from its current value up to 20, with blur at
		// one third of it, so a fade from 0 takes about 20 s. Disabling lowers it by 10 per
		// second, so a fade from 20 takes about 2 s, and then switches vignetting off.
		if ((bool)enable) {
			this.vignettingOn = true;
			f = cur;
			while (f < 20) {
				effectVignetting.intensity = f;
				effectVignetting.blur = f / 3f;
				yield return 0;
				f += Time.deltaTime;
			}
		} else {
			f = cur;
			while (f > 0f) {
				effectVignetting.intensity = f;
				effectVignetting.blur = f / 3f;
				yield return 0;
				f -= Time.deltaTime * 10f;
			}
			this.vignettingOn = false;
		}
		
		yield return 0;
	}
	
	public void MainMenuEffect() {
		this.vignettingOn = true;
		effectVignetting.intensity = 5;
		effectVignetting.chromaticAberration = 0f;
		effectVignetting.blur = 0f;
		effectVignetting.blurSpread = 2f;
	}
	
	public void EndingEffect() {
		this.vignettingOn = true;
		effectVignetting.intensity = 4;
		effectVignetting.chromaticAberration = 0.2f;
		effectVignetting.blur = 1f;
		effectVignetting.blurSpread = 1.5f;
	}
	
	/// <summary>
	/// Clears glow, rigidbodies and particles from the start container and cleans its magnet
	/// levers. It then parents the container to a new pivot at (10, 8, 10) and sets target to null,
	/// so LateUpdate stops following. For about 2 s the pivot turns 180 degrees about y while the
	/// camera pulls back 40 units along -z. For the next 2 s the container speeds away
	/// quadratically toward a random x and y within ±500 and a z of 2000.
	/// </summary>
	public IEnumerator CFlyAway() {
		Container c = Container.GetStartContainer();
		
		c.PutBackFront();
		
		Transform tf_glow = c.transform.Find("Glow");
		if (tf_glow) GameObject.Destroy(tf_glow.gameObject);
		
		foreach (Rigidbody rb in ((Component)c).GetComponentsInChildren<Rigidbody>()) {
			GameObject.Destroy(rb);
		}
		foreach (ParticleRenderer p in c.GetComponentsInChildren<ParticleRenderer>()) {
			GameObject.Destroy(p);
		}
		foreach (MagnetLever ml in c.content.GetComponentsInChildren<MagnetLever>()) {
			ml.Clean();
		}
		
		Transform new_c_tf = new GameObject().transform;
		new_c_tf.position = new Vector3(10, 8, 10);
		c.transform.parent = new_c_tf;
		
		this.target = null;
		c.EnableFxFlyAway();
		Vector3 cam_pos = transform.position;
		Quaternion quat_from = Quaternion.identity;
		Quaternion quat_to = Quaternion.Euler(0, 180, 0);
		Vector3 pos = new_c_tf.position;
		Vector3 dir = new Vector3(0, 0, -40);
		for (float f = 0f; f < 1f; f += (Time.deltaTime / 2f)) {
			// move camera
			float f_eased = 0.5f - 0.5f * Mathf.Cos(f * 3.14f);
			if (c) new_c_tf.rotation = Quaternion.Lerp(quat_from, quat_to, f_eased);
			float cam_f = 1f - f;
			// Ease-out: cam_f = 1 - (1 - f)^2. At f = 0.5 this gives 0.75, so the camera has
			// covered 30 of the 40 units halfway through.
			cam_f = 1f - cam_f * cam_f;
			this.transform.position = cam_pos + dir * cam_f;
			yield return 0;
		}
		
		pos = new_c_tf.position;
		dir = new Vector3(Rnd.Range(-500f, 500f), Rnd.Range(-500f, 500f), 0);
		dir.z = 2000;
		
		for (float f = 0f; f < 1f; f += (Time.deltaTime / 2f)) {
			new_c_tf.position = pos + dir * f * f;
			yield return 0;
		}
	}
	
	/// <summary>
	/// Turns the container from facing -z toward dir over about 5 s, using f squared so the turn
	/// starts slowly.
	/// </summary>
	private IEnumerator CFlyAwayContainerRotate(Container c, Vector3 dir) {
		Transform tf_glow = c.transform.Find("Glow");
		if (tf_glow) GameObject.Destroy(tf_glow.gameObject);
		foreach (Rigidbody rb in c.GetComponentsInChildren<Rigidbody>()) {
			GameObject.Destroy(rb);
		}
		
		Quaternion quat_from = Quaternion.identity;
		Quaternion quat_to = Quaternion.FromToRotation(new Vector3(0, 0, -1), dir);
		for (float f = 0f; f < 1f; f += (Time.deltaTime / 5f)) {
			if (c) c.transform.rotation = Quaternion.Lerp(quat_from, quat_to, f*f);
			yield return 0;
		}
	}
	
	public float GetAutoZoom() {
		return this.autoZoom;	
	}
	
	public float GetZoom() {
		return this.targetOffset.z;
	}
	
	/// <summary>
	/// Scale relative to a z of -18: z -18 gives 1, and z -9 gives 2.
	/// </summary>
	public float GetZoomFactor() {
		return 18f / (-this.targetOffset.z);
	}
	
	public void SetZoom(float zOffset) {
		// With maxZoom 600, z is held between -600 and -2.8, and sound counts as too far once z is
		// below -480.
		this.targetOffset.z = Mathf.Clamp(zOffset, -this.maxZoom, -2.8f);
		this.tooFarForSound = (this.targetOffset.z < -this.maxZoom * 0.8f);
	}
	
	/// <summary>
	/// Each input is clamped to -1..1 and scaled to ±10 degrees; x becomes yaw and y becomes pitch
	/// in LateUpdate.
	/// </summary>
	public void SetAimTilt(float tilt_x, float tilt_y) {
		if (tilt_x < -1f) tilt_x = -1f;
		else if (tilt_x > 1f) tilt_x = 1f;
		if (tilt_y < -1f) tilt_y = -1f;
		else if (tilt_y > 1f) tilt_y = 1f;
		this.aimTilt.x = tilt_x * 10f;
		this.aimTilt.y = tilt_y * 10f;
	}
	
	void LateUpdate() {
		Quaternion newPristineRot;
		
		if (this.target != null && !this.consoleView) {
			Vector3 nullPos;
			Vector3 cameraOffset;
			
			float bob_factor = 0.15f;
			float speed = 1f;
			
			// Vertical bob of ±0.15 with a period of 2π seconds; the modulo keeps the sine
			// argument small as time grows.
			Vector3 headBob = new Vector3(0, Mathf.Sin(Time.time * speed % (Mathf.PI*2)) * bob_factor, 0);
			
			nullPos = this.target.transform.position;
			// The offset plus bob is rotated by the target's rotation, so the camera keeps its
			// place relative to the target as the target turns.
			cameraOffset = this.target.rotationQuat * (this.targetOffset + headBob);
			
			this.transform.position = nullPos + cameraOffset + this.shakeOffset;
			
			// not quite right yet, because start container up is still -z, not -y
			// (its the only container now whose up is -z so, its easiest to keep it this way)
			float containerRotationInc = this.target.rotationAngle;
			
			ContainerObject co = this.target.GetComponent<ContainerObject>();
			
			if (co && co.container) {
				targetRotationOffset = co.container.camAngleOffset;
			}
			
			containerRotationInc += targetRotationOffset;
			
			// The camera rolls about z by the target's angle plus the container offset, negated.
			newPristineRot = Quaternion.Euler(new Vector3(0, 0, -containerRotationInc));
		} else {
			// when no target found, position can be controlled manually, therefore set by code from other scripts ... 
			// this is a bit of a hack, but works for now, (position, rotation should always get calculated in a similar fashion, so can't do this step later)
			
			float deltaTime = Utils.GetDeltaTime() * 50;
			
			if (this.consoleView && this.useConsoleCamera) {
				newPristineRot = Quaternion.Lerp(this.transform.rotation, this.consoleRotation, 0.1f * deltaTime);
				
				if (!this.consoleViewStatic) {
					Vector3 consolePosition = this.consolePosition;
					// Within 0.1 units (squared distance 0.01), the camera snaps to the console
					// position, stops easing and shows the green console screen texture.
					if ((this.transform.position - this.consolePosition).sqrMagnitude < 0.01f) {
						this.transform.position = this.consolePosition;
						this.consoleViewStatic = true;
						Global.hud.SetConsoleScreen(Global.hud.consoleScreenTextureGreen);
					}
					this.transform.position = Vector3.Lerp(this.transform.position, consolePosition, 0.1f * deltaTime);
				}
			}
			else if (Global.menu != null && Global.menu.IsLargeMenu() && Application.loadedLevel == Global.levelMenu) {
				if (this.attachment != null) {
					// In the large menu the camera eases toward a fixed offset from the
					// attachment.
					Vector3 pos = this.attachment.localPosition + new Vector3(-0.71f, 0.57f, -1.37f);
					newPristineRot = this.attachment.localRotation;
					this.transform.position = Vector3.Lerp(this.transform.position, pos, 0.05f * deltaTime);
				} else {
					newPristineRot = Quaternion.identity;
				}
			} else if (this.attachment != null) {
				newPristineRot = this.attachment.localRotation;
				if (!this.attachmentDirect) {
					this.transform.position =Vector3.Lerp(this.transform.position, this.attachment.localPosition, 0.05f * deltaTime);
				} else {
					this.transform.position = this.attachment.localPosition;
				}
			} else {
				newPristineRot = Quaternion.identity;
			}
		}
		
		Vector2 tilt = this.currentTilt;
		
		// Console view removes tilt. In the large menu the tilt stays as it was. Otherwise it
		// follows the aim input, or shrinks by 5% per frame toward zero.
		if (this.consoleView) {
			if (this.useConsoleCamera) tilt = Vector2.zero;
			else tilt = Vector2.zero;
		} else if (!(Global.menu != null && Global.menu.IsLargeMenu() && Application.loadedLevel == Global.levelMenu)) {
			if (this.target && Global.mainState == MainState.game && Controls.aimType != AimType.cursor_keys) {
				// set by controls
				tilt = this.aimTilt;
			} else {
				// reset
				tilt *= 0.95f;
			}
		}
		
		currentTilt = tilt;
		
		Quaternion newRot = Quaternion.Euler(new Vector3(tilt.y, tilt.x, 0));
		
		// Tilt is applied after the roll, so yaw and pitch are relative to the rolled view.
		this.transform.rotation = newPristineRot * newRot;
		
		// The sky box is moved to the camera position every frame, so the camera always stays at
		// its center.
		if (this.skyBox != null) this.skyBox.position = this.transform.position;
		
		if (Application.loadedLevel == Global.levelGame) {
			// In the game level the accumulated offset is wrapped and copied to every sky that is
			// not null.
			this.flyOffset += this.flyDirection * Time.deltaTime;
			flyOffset.x %= 1f;
			flyOffset.y %= 1f;
			for (int i = 0; i < Global.skies.Length; i++) {
				Sky sky = Global.skies[i];
				if (sky == null) continue;
				sky.offset = this.flyOffset;
			}
		}
	}
	
	/// <summary>
	/// Direction vectors add up. If the sum's length is above 0.004 (squared 0.000016), it is
	/// rescaled to exactly 0.004, which caps the sky scroll speed.
	/// </summary>
	public void AddFly(Vector2 dir) {
		this.flyDirection += dir;
		if (this.flyDirection.SqrMagnitude() > 0.000016f) {
			this.flyDirection.Normalize();
			this.flyDirection *= 0.004f;
		}
	}
	
	public void Shake(Vector3 pos, float min_dist, float max_dist, float duration_factor, float strength_factor) {
		// The listener's distance to pos is passed to Utils.TransformValue with the range
		// min_dist..max_dist mapped to 1..0, then clamped to 0..1.
		float intensity = Mathf.Clamp01(Utils.TransformValue((listener.position - pos).magnitude, min_dist, max_dist, 1, 0));
		
		shakeDuration = intensity * duration_factor;
		// Strength is divided by the duration, and the offset scales by the remaining duration.
		// With intensity 1, duration factor 0.5 and strength factor 2, shakeStrength is 4 and the
		// first offset is at most 2.
		shakeStrength = intensity * strength_factor / shakeDuration;
		// Zero makes Update pick a new offset on the next frame.
		shakeNext = 0;
	}
	
	public void AutoZoom(float speed, float end) {
		autoZoom = speed;
		autoZoomEnd = end;
	}
	
	public void SetGamma(float gamma) {
		// The new gamma only takes effect after UpdateParameters is called.
		this.effectGamma.gammaCorrection = gamma;
		this.effectGamma.UpdateParameters();
	}
	
	private void lightOn() {
		GameObject go = GameObject.Find("Directional light");
		if (go != null) {
			go.animation.Play("FlickeringLight");
		}
		
		go = GameObject.Find("MainMenuContainer");
		if (go != null) {
			go.animation["Move_sc1"].speed = 1.5f;
		}
	}
}
