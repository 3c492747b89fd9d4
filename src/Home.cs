using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The home: how the player got there, and its name in every language (read by Text.Init).
/// </summary>
public static class Home
{
	public static bool fromMainMenu;
	public static bool traveling;
	public static bool finished;
	public static List<string> names = new List<string>();

	public static void ClearNames() {
		names.Clear();
	}

	public static void AddName(string n) {
		names.Add(n);
	}
}
