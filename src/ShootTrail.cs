using UnityEngine;

/// <summary>
/// A straight line between two points, such as the aim laser: an object with a renderer whose
/// transform is stretched from one end to the other. Its thickness is the width given at
/// construction times the scale passed to Show. It belongs to the player, and goes with it.
/// </summary>
public class ShootTrail {
	public GameObject gameObject;
	public float width;

	public ShootTrail(Color _colorFrom, Color _colorTo, float _width) {
		width = _width;
		gameObject = new GameObject("ShootTrail");
		Material m = new Material(Shader.Find("Particles/Additive"));
		m.color = Color.Lerp(_colorFrom, _colorTo, 0.5f);
		gameObject.AddComponent<MeshRenderer>().material = m;
		if (Global.player != null) gameObject.transform.parent = Global.player.transform;
		Hide();
	}

	public void Show(Vector3 from, Vector3 to, float widthScale) {
		Vector3 d = to - from;
		Transform t = gameObject.transform;
		t.position = from + d * 0.5f;
		t.rotation = Quaternion.FromToRotation(Vector3.right, d);
		t.localScale = new Vector3(d.magnitude, width * widthScale, width * widthScale);
		gameObject.renderer.enabled = true;
	}

	public void Hide() {
		gameObject.renderer.enabled = false;
	}
}
