using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host: boots the start scene, then reads one user action a line from standard input.
/// </summary>
public static class Program
{
	/// <summary>
	/// The scene's platform: steam when the program is given "steam", as a steam build's scene sets it.
	/// </summary>
	public static Platform platform = Platform.login;

	public static void Main(string[] args)
	{
		if (Array.IndexOf(args, "steam") >= 0) platform = Platform.steam;
		Boot();
		// The engine seeds Random anew at each start.
		UnityEngine.Random.seed = Environment.TickCount;
		bool any = false;
		string line;
		while ((line = System.Console.ReadLine()) != null)
		{
			any = true;
			Do(line.Trim());
			if (Engine.quitRequested) break;
		}
		if (!any) System.Console.Write(Engine.ScreenText());
		Engine.Quit();
	}

	public static void Boot()
	{
		Engine.Reset();
		Scene.Build(platform);
		Engine.Frames(2);
	}

	/// <summary>
	/// Runs frames; a level load that the game asks for brings up the start scene anew.
	/// </summary>
	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Frame();
			if (Engine.loadedLevels.Count > 0) Boot();
		}
	}

	public static void Do(string line)
	{
		int space = line.IndexOf(' ');
		string cmd = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1);
		switch (cmd)
		{
			case "frames":
				int n;
				if (!int.TryParse(arg, out n)) goto default;
				Frames(n);
				break;
			case "click": Engine.Click(arg); Frames(1); break;
			case "type": Engine.Type(arg); Frames(1); break;
			case "key": Engine.PressKey(arg); Frames(1); break;
			case "hold": Engine.HoldKey(arg); Frames(1); break;
			case "release": Engine.ReleaseKey(arg); Frames(1); break;
			case "mouse":
				string[] xy = arg.Split(' ');
				float x, y;
				if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) goto default;
				Engine.MoveMouse(x, y);
				Frames(1);
				break;
			case "show": System.Console.Write(Engine.ScreenText()); break;
			case "": break;
			default: System.Console.WriteLine("unknown: " + line); break;
		}
	}
}
