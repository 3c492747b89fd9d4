using UnityEngine;

/// <summary>
/// A sky layer; Cam sets its offset from the flight direction.
/// </summary>
public class Sky {
	public Vector2 offset;
}
