using UnityEngine;

/// <summary>
/// Layercodes that correspond to Unity's standard layer settings
///  </summary>
public enum LC {
	/// <summary>
	/// Values are Unity layer indices that Layer.Mask shifts 1 by; 13 has no code.
	/// </summary>
	platform = 8,
	hull = 9,
	player = 10,
	enemy = 11,
	item = 12,
	ragdoll = 14,
	box = 15,
	clickable = 16,
	enemy_solid = 17,
	enemy_hit = 18,
	damager = 19,
	damager_acid = 20,
	platform_glow = 21
}
