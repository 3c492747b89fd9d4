using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How a container was made: its theme, and the chance per content type that a sector keeps
/// that kind of content.
/// </summary>
public class Creation {
	public static Dictionary<ContentType, float> dictSectorChances = new Dictionary<ContentType, float>() {
		{ ContentType.none, 0f },
		{ ContentType.enemy_spawner_normal, 1f },
		{ ContentType.enemy_spawner_crowd, 0.6f },
		{ ContentType.enemy_spawner_heavy, 0.4f },
		{ ContentType.crate, 0.8f },
		{ ContentType.explosive, 0.3f },
		{ ContentType.cargo, 0.5f },
		{ ContentType.weapon, 0.3f },
		{ ContentType.flamethrower, 0.2f },
		{ ContentType.lunch, 0.3f },
		{ ContentType.snack, 0.5f },
		{ ContentType.console_main, 1f },
		{ ContentType.console_upgrades, 0.5f },
		{ ContentType.ammo, 0.6f },
		{ ContentType.gravityswitch, 0.2f },
		{ ContentType.unlocker, 0.3f },
	};

	public Theme theme = new Theme();
}
