using UnityEngine;

/// <summary>
/// Magnet state.
/// </summary>
public enum MagnetState {
	/// <summary>
	/// No explicit values, so reordering these renumbers them; none is 0.
	/// </summary>
	none,
	off,
	on,
	off_disabled,
	on_disabled
}
