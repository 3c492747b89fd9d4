using UnityEngine;

/// <summary>
/// cap is 0, so an unset hat reads as cap.
/// </summary>
public enum HatType {
	cap = 0,
	crown = 10,
	moose = 20
}
