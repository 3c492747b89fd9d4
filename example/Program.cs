using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host: boots the start scene, then reads one user action a line from standard input.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Engine.Reset();
		Scene.Build();
		Engine.Frames(2);
		bool any = false;
		string line;
		while ((line = System.Console.ReadLine()) != null)
		{
			any = true;
			Do(line.Trim());
		}
		if (!any) System.Console.Write(Engine.ScreenText());
	}

	public static void Do(string line)
	{
		int space = line.IndexOf(' ');
		string cmd = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1);
		switch (cmd)
		{
			case "frames": Engine.Frames(int.Parse(arg)); break;
			case "click": Engine.Click(arg); Engine.Frame(); break;
			case "type": Engine.Type(arg); Engine.Frame(); break;
			case "key": Engine.PressKey(arg); Engine.Frame(); break;
			case "mouse":
				string[] xy = arg.Split(' ');
				Engine.MoveMouse(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
				Engine.Frame();
				break;
			case "show": System.Console.Write(Engine.ScreenText()); break;
			case "": break;
			default: System.Console.WriteLine("unknown: " + line); break;
		}
	}
}
