using UnityEngine;

/// <summary>
/// A straight line between two points, such as the aim laser: an object with a renderer whose
/// transform is stretched from one end to the other. Its thickness is the width given at
/// construction times the scale passed to Show.
/// </summary>
public class ShootTrail {
	public GameObject gameObject;
	public Color colorFrom, colorTo;
	public float width;
	public Vector3 from, to;
	public bool visible;

	public ShootTrail(Color _colorFrom, Color _colorTo, float _width) {
		colorFrom = _colorFrom;
		colorTo = _colorTo;
		width = _width;
		gameObject = new GameObject("ShootTrail");
		gameObject.AddComponent<MeshRenderer>();
		Hide();
	}

	public void Show(Vector3 _from, Vector3 _to, float widthScale) {
		from = _from;
		to = _to;
		visible = true;
		Vector3 d = to - from;
		Transform t = gameObject.transform;
		t.position = from + d * 0.5f;
		t.rotation = Quaternion.FromToRotation(Vector3.right, d);
		t.localScale = new Vector3(d.magnitude, width * widthScale, width * widthScale);
		gameObject.renderer.enabled = true;
	}

	public void Hide() {
		visible = false;
		gameObject.renderer.enabled = false;
	}
}
