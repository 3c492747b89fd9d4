using UnityEngine;

/// <summary>
/// none is 0 and the default; others step by 10.
/// </summary>
public enum HitMaterial {
	none = 0,
	wall = 10,
	enemy = 20,
	crate = 30
}
