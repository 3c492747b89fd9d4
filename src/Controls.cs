/*
 * Looks up each Key's engine input name by its enum value, then answers held, pressed and label
 * queries from that name. Names starting with "mouse " go to the mouse-button calls.
 */
using UnityEngine;

/// <summary>
/// The key bindings, one engine key name per Key, and the aim input. With cursor-key aiming the
/// arrow keys give the aim direction.
/// </summary>
public static class Controls {
	public static AimType aimType = AimType.mouse;

	/// <summary>
	/// Indexed by the Key's int value; slot 0 is blank, so a Key of 0 maps to no input.
	/// </summary>
	static string[] keyNames = {
		"", "a", "d", "w", "s", "space", "mouse 0", "mouse 1", "e", "q", "r",
		"=", "-", "f", "escape", "return", "backspace"
	};

	public static Vector2 CursorPos {
		get { return Input.mousePosition; }
	}

	public static string useAbbrev {
		get { return GetKeyString(Key.use); }
	}

	/// <summary>
	/// Any value outside 1 to keyNames.Length - 1 gives an empty name, which reads as not held or
	/// pressed.
	/// </summary>
	static string KeyName(Key k) {
		int i = (int)k;
		return i > 0 && i < keyNames.Length ? keyNames[i] : string.Empty;
	}

	public static bool IsDown(Key k) {
		string name = KeyName(k);
		// For "mouse 1", name[6] is '1', so button 1 is read.
		if (name.StartsWith("mouse ")) return Input.GetMouseButton(name[6] - '0');
		return name != string.Empty && Input.GetKey(name);
	}

	public static bool WasPressed(Key k) {
		string name = KeyName(k);
		if (name.StartsWith("mouse ")) return Input.GetMouseButtonDown(name[6] - '0');
		return name != string.Empty && Input.GetKeyDown(name);
	}

	public static string GetKeyString(Key k) {
		return Text.Lit(KeyName(k).ToUpper());
	}

	public static Vector2 GetAimAxisOffset() {
		if (aimType != AimType.cursor_keys) return Vector2.zero;
		Vector2 ofs = Vector2.zero;
		if (Input.GetKey("left")) ofs.x -= 1;
		if (Input.GetKey("right")) ofs.x += 1;
		if (Input.GetKey("down")) ofs.y -= 1;
		if (Input.GetKey("up")) ofs.y += 1;
		// Opposite keys cancel, and the result is not normalized: left and up give (-1, 1).
		return ofs;
	}
}
