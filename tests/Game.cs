using System;
using System.Collections;
using System.Collections.Generic;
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
	public static Global Boot(Platform platform = Platform.login, Language language = Language.en)
	{
		Fresh();
		Global g = Scene.Build(platform, language);
		Engine.Frames(2);
		return g;
	}

	/// <summary>
	/// Boots, clicks the main menu's start button and waits for the start animation.
	/// </summary>
	public static Player Start(Platform platform = Platform.login, GameMode mode = GameMode.arcade, string world = "")
	{
		Boot(platform);
		Global.gameMode = mode;
		Global.worldName = world;
		Engine.Click(Text.Get("MENUMAIN_START"));
		Engine.Frames(80);
		return Global.player;
	}

	static Dictionary<FieldInfo, object> initial;

	public static void Fresh()
	{
		Engine.Reset();
		ResetStatics();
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
}
