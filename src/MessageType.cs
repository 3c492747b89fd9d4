using UnityEngine;

public enum MessageType {
	/// <summary>
	/// info is 0 and therefore the default.
	/// </summary>
	info = 0,			// yellow
	pickup = 1,			// blue
	voice = 2,			// white
	damage = 3,			// red
	damage_special = 4,	// magenta-red
	system = 5,			// white
}
