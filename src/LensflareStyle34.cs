using UnityEngine;

/// <summary>
/// Lensflare style34.
/// </summary>
public enum LensflareStyle34 : int
{
	/// <summary>
	/// Explicitly int-backed; Ghosting is 0 and the default.
	/// </summary>
	Ghosting = 0,
	Anamorphic = 1,
	Combined = 2,
}
