using UnityEngine;

/// <summary>
/// none is 0 and the default; other states step by 10.
/// </summary>
public enum DrillState {
	none = 0,
	air = 10,	// full strength debris falling from above
	drill = 20,	// moderate strength path drilling things out of the way
	immune = 30	// when over dense material which drill can't pass, need to pass sharpSphereImmunityThreshold boundary
}
