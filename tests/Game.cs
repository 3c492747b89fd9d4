using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the example's start scene as a fresh process would, and starts a game the way a user does.
/// </summary>
public static class Game
{
	public static Global Boot(Platform platform = Platform.login)
	{
		Fresh();
		Global g = Scene.Build(platform);
		Engine.Frames(2);
		return g;
	}

	/// <summary>
	/// Boots and starts a game as a user does.
	/// </summary>
	public static Player Start(Platform platform = Platform.login, GameMode mode = GameMode.arcade, string world = "")
	{
		Boot(platform);
		return NewGame(mode, world);
	}

	/// <summary>
	/// From the main menu: New game, the world's name in place of the last, the mode's button, and the
	/// start animation.
	/// </summary>
	public static Player NewGame(GameMode mode = GameMode.arcade, string world = "")
	{
		Engine.Click(Text.Get("MENUMAIN_START"));
		Engine.Frame();
		foreach (char ch in Global.worldName) Engine.PressKey("backspace");
		Engine.Type(world);
		Engine.Frame();
		Engine.Click(Text.Get("MENUWORLDS_" + mode.ToString().ToUpper()));
		Engine.Frames(80);
		return Global.player;
	}

	/// <summary>
	/// Moves the mouse until the HUD's aim target sits on w.
	/// </summary>
	public static void AimAt(Vector3 w)
	{
		Vector3 m = w;
		for (int i = 0; i < 20; i++)
		{
			Vector3 s = Global.camera.WorldToScreenPoint(m);
			Engine.MoveMouse(s.x, s.y);
			Engine.Frame();
			m += w - Global.hud.aimTarget;
		}
	}

	public static void Use(int frames = 2)
	{
		Engine.PressKey("e");
		Engine.Frames(frames);
	}

	public static string Prompt { get { return Global.hud.contextAction != null ? Global.hud.contextAction.message : null; } }

	/// <summary>
	/// Holds the walk key towards x until the player gets there or something stops it.
	/// </summary>
	public static void WalkTo(float x)
	{
		Transform t = Global.player.transform;
		float dir = Mathf.Sign(x - t.position.x), last = float.NaN;
		string key = dir > 0 ? "d" : "a";
		Engine.HoldKey(key);
		while ((x - t.position.x) * dir > 0.05f && t.position.x != last)
		{
			last = t.position.x;
			Engine.Frame();
		}
		Engine.ReleaseKey(key);
		Engine.Frame();
	}

	/// <summary>
	/// Walks to the object on tile x of container c.
	/// </summary>
	public static void WalkTo(Container c, float x)
	{
		WalkTo(c.transform.TransformPoint(new Vector3(x * c.tileWidth, 0f, 0f)).x);
	}

	/// <summary>
	/// Drills through the wall the player faces, low down, with the tool held.
	/// </summary>
	public static void DrillAhead()
	{
		AimAt(Global.player.transform.position + new Vector3(Global.player.character.turned ? -0.7f : 0.7f, -0.2f, 0f));
		Engine.HoldKey("mouse 1");
		Engine.Frames(130);
		Engine.ReleaseKey("mouse 1");
	}

	/// <summary>
	/// Walks to the home's lever, pulls it and waits the given frames.
	/// </summary>
	public static void PullLever(int frames = 200)
	{
		WalkTo(Container.GetStartContainer(), 9);
		Use();
		Engine.Frames(frames);
	}

	/// <summary>
	/// Pulls the home's lever, waits for the first container to dock and walks into it through both
	/// walls.
	/// </summary>
	public static Container PullLeverAndEnter()
	{
		PullLever();
		return Enter(Container.containers.Find(o => o.docked));
	}

	/// <summary>
	/// Walks from the home into the docked container c through both walls.
	/// </summary>
	public static Container Enter(Container c)
	{
		WalkTo(c, 1);
		DrillAhead();
		WalkTo(c, 1);
		DrillAhead();
		WalkTo(c, 1);
		return c;
	}

	/// <summary>
	/// The tile x of the first object named name in container c.
	/// </summary>
	public static float Tile(Container c, string name)
	{
		foreach (Transform t in c.content.transform) if (t.name == name) return c.transform.InverseTransformPoint(t.position).x / c.tileWidth;
		throw new Exception("no " + name + " in " + c.name);
	}

	/// <summary>
	/// The online service keeps what an earlier account left: these lines in its file, which the next
	/// start reads.
	/// </summary>
	public static void Service(params string[] lines)
	{
		File.WriteAllLines(service, lines);
		serviceGiven = true;
	}

	/// <summary>
	/// The online service keeps a login account whose earlier runs found this cargo (a number once for
	/// each piece).
	/// </summary>
	public static void Account(params int[] found)
	{
		Dictionary<int, int> n = new Dictionary<int, int>();
		foreach (int nr in found) n[nr] = n.GetValueOrDefault(nr) + 1;
		string line = "cargo\t0";
		foreach (KeyValuePair<int, int> kv in n) line += "\t" + kv.Key + "\t" + kv.Value;
		Service(line);
	}

	public static int[] Range(int from, int to)
	{
		List<int> l = new List<int>();
		for (int i = from; i < to; i++) l.Add(i);
		return l.ToArray();
	}

	/// <summary>
	/// Clicks the control with this text; returns what the screen shows then.
	/// </summary>
	public static string Click(string text)
	{
		Engine.Click(text);
		Engine.Frame();
		return Engine.ScreenText();
	}

	/// <summary>
	/// Leaves the run from the back menu; the result screens follow.
	/// </summary>
	public static string Leave()
	{
		Engine.PressKey("escape");
		Engine.Frame();
		return Click(Text.Get("MENUBACK_LEAVE"));
	}

	/// <summary>
	/// Clicks Continue through the result screens back to the main menu, where the promotions that
	/// the cargo reached apply.
	/// </summary>
	public static void ContinueToMainMenu()
	{
		for (int i = 0; i < 10 && Global.menu.state != MenuState.main; i++)
		{
			Engine.Click(Text.Get("GENERIC_CONTINUE"));
			Engine.Frame();
		}
	}

	/// <summary>
	/// An account that has found this cargo starts the program: the promotions it reached apply.
	/// </summary>
	public static void Promote(Platform platform, params int[] found)
	{
		Account(found);
		Boot(platform);
	}

	/// <summary>
	/// Drills out through the home's right wall into space and stays there until the air runs out.
	/// </summary>
	public static void Choke()
	{
		WalkTo(30f);
		DrillAhead();
		WalkTo(30f);
		for (int i = 0; i < 60 * 60 && Global.mainState == MainState.game; i++) Engine.Frame();
	}

	/// <summary>
	/// Fetches world OMEGA5's first cargo (nr 34) from its first container and brings it home.
	/// </summary>
	public static Player BringCargoHome()
	{
		Container c = PullLeverAndEnter();
		WalkTo(c, Tile(c, "cargo_random"));
		Container home = Container.GetStartContainer();
		WalkTo(home, 10);
		DrillAhead();
		WalkTo(home, 10);
		return Global.player;
	}

	static Dictionary<FieldInfo, object> initial;
	/// <summary>
	/// The tests' own online service file (never the one beside the program): each start begins with
	/// it empty, unless the test gave it data or restarts on it.
	/// </summary>
	static string service = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "TestService")).FullName + "/online_service.txt";
	static bool serviceGiven;

	public static void Fresh()
	{
		Engine.Reset();
		ResetStatics();
		Environment.SetEnvironmentVariable("ONLINE_SERVICE_FILE", service);
		if (!serviceGiven) File.Delete(service);
		serviceGiven = false;
	}

	/// <summary>
	/// Each test is a fresh start of the program: the game's statics go back to their first values,
	/// collections as fresh copies.
	/// </summary>
	static void ResetStatics()
	{
		if (initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(Global).Assembly.GetTypes())
			{
				if (t.IsGenericTypeDefinition) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsLiteral && !f.IsInitOnly) initial[f] = Copy(f.GetValue(null));
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> kv in initial) kv.Key.SetValue(null, Copy(kv.Value));
	}

	static object Copy(object v)
	{
		if (v is Array a) return a.Clone();
		if (v is IEnumerable && v.GetType().Namespace == "System.Collections.Generic") return Activator.CreateInstance(v.GetType(), v);
		return v;
	}

	[System.Runtime.InteropServices.DllImport("libc")] static extern int setenv(string name, string value, int overwrite);
	[System.Runtime.InteropServices.DllImport("libc")] static extern int unsetenv(string name);

	/// <summary>
	/// Who is logged in to Steam on this machine (id null: nobody), and their friends, as the Steam
	/// client library reads them.
	/// </summary>
	public static void SteamUser(string id, string name = null, string friends = null)
	{
		string[] names = { "STEAM_USER_ID", "STEAM_USER_NAME", "STEAM_FRIENDS" }, values = { id, name, friends };
		for (int i = 0; i < 3; i++) if (values[i] == null) unsetenv(names[i]); else setenv(names[i], values[i], 1);
	}

	/// <summary>
	/// The program started again, by whoever is logged in now, on the same online service file.
	/// </summary>
	public static Global BootOnTheSameService(Platform platform)
	{
		serviceGiven = true;
		return Boot(platform);
	}
}
