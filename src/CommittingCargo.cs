using UnityEngine;

/// <summary>
/// A crate beamed into the cargo hold: it falls from where it was spawned down to endY, then plays
/// the beam effect and sound there and removes itself.
/// </summary>
public class CommittingCargo : MonoBehaviour {
	public float endY;
	[HideInInspector]
	public Collectible collectible;
	public GameObject pfxBeamInCargo;
	public SFX sfxBeamInCargo;
	public float fallAcceleration = 20f;
	float fallSpeed;

	void Update() {
		fallSpeed += fallAcceleration * Time.deltaTime;
		Vector3 pos = transform.position;
		pos.y -= fallSpeed * Time.deltaTime;
		if (pos.y > endY) {
			transform.position = pos;
			return;
		}
		pos.y = endY;
		transform.position = pos;
		Utils.Effect(pfxBeamInCargo, pos, 10f, null);
		if (sfxBeamInCargo != null) Audio.PlaySFX(sfxBeamInCargo, pos);
		Destroy(gameObject);
	}
}
