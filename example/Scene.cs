using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the start scene's objects as the scene file would hold them, with blank placeholders where
/// it would hold textures, clips and styles.
/// </summary>
public static class Scene
{
	public static Global Build(Platform platform = Platform.login)
	{
		GameObject camOb = new GameObject("Main Camera");
		Camera camera = camOb.AddComponent<Camera>();
		PostEffect_Gamma gamma = camOb.AddComponent<PostEffect_Gamma>();
		gamma.simpleColorCorrectionCurvesShader = Shader.Find("ColorCorrectionCurvesSimple");
		camOb.AddComponent<Vignetting>();
		camOb.AddComponent<PostEffect_Bloom>().enabled = false;
		GameObject listener = new GameObject("Listener");
		listener.transform.parent = camOb.transform;
		listener.AddComponent<AudioListener>();
		listener.AddComponent<AudioLowPassFilter>().enabled = false;
		listener.AddComponent<AudioEchoFilter>().enabled = false;
		listener.AddComponent<AudioReverbFilter>();
		Cam cam = camOb.AddComponent<Cam>();
		cam.listener = listener.transform;

		GameObject ob = new GameObject("Global");
		ob.SetActive(false);
		Global global = ob.AddComponent<Global>();
		global.cameraMain = camera;
		global.camMain = cam;
		global.platformScene = platform;
		global.shaderDissolve = Shader.Find("Dissolve");
		global.spaceTransform = new GameObject("Space").transform;
		global.skiesScene = new Sky[] { new Sky() };
		Music music = ob.AddComponent<Music>();
		music.stressNeededForBattleLayer = new float[] { 0.2f, 0.5f, 0.8f };
		Fill(ob.AddComponent<Menu>());
		Fill(ob.AddComponent<Hud>());
		Fill(music);
		Fill(global);

		// The menu's start animation: its end sends StartGame up to Global.
		GameObject intro = new GameObject("MainMenuContainer");
		intro.transform.parent = ob.transform;
		intro.AddComponent<AnimationEvents>();
		AnimationClip clip = new AnimationClip();
		clip.name = "StartGame";
		clip.length = 0.5f;
		AnimationEvent ev = new AnimationEvent();
		ev.time = 0.5f;
		ev.functionName = "StartGame";
		clip.AddEvent(ev);
		intro.AddComponent<Animation>().AddClip(clip, clip.name);

		ob.SetActive(true);
		return global;
	}

	/// <summary>
	/// Gives every unset public field a blank placeholder: a clip (one for each battle layer in a battle
	/// music), texture, style or audio source.
	/// </summary>
	public static void Fill(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object v = f.GetValue(c);
			bool unset = v == null || (v is UnityEngine.Object && !(UnityEngine.Object)v) || (v is SFX && ((SFX)v).audioClips.Length == 0) || v is Color;
			if (!unset) continue;
			Type t = f.FieldType;
			if (t == typeof(SFX))
			{
				SFX sfx = new SFX();
				sfx.audioClips = new AudioClip[f.Name.StartsWith("musicBattle") ? 3 : 1];
				for (int i = 0; i < sfx.audioClips.Length; i++) sfx.audioClips[i] = AudioClip.Create(i == 0 ? f.Name : f.Name + i, 44100 * 2, 1, 44100, false);
				sfx.music = f.Name.StartsWith("music");
				f.SetValue(c, sfx);
			}
			else if (typeof(Texture).IsAssignableFrom(t)) f.SetValue(c, new Texture2D(4, 4) { name = f.Name });
			else if (t == typeof(GUIStyle)) f.SetValue(c, new GUIStyle { name = f.Name, fontSize = 20 });
			else if (t == typeof(AudioSource)) f.SetValue(c, c.gameObject.AddComponent<AudioSource>());
			else if (t == typeof(Color) && ((Color)v).a == 0) f.SetValue(c, Color.white);
		}
	}
}
