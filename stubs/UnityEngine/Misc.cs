// Stand-in for the Unity engine: Time, Application, Screen, Input, QualitySettings and Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        internal static void BeginFrame(float dt)
        {
            unscaledDeltaTime = dt;
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            smoothDeltaTime = smoothDeltaTime == 0 ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
            time += deltaTime;
            frameCount++;
        }
        internal static void ResetAll()
        {
            time = deltaTime = unscaledDeltaTime = smoothDeltaTime = fixedTime = realtimeSinceStartup = 0;
            frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }

    public static class Application
    {
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
        public static int loadedLevel { get; internal set; }
        /// <summary>
        /// Only the index is recorded and added to the engine's list here; Unity actually loads
        /// that scene in place of the current one, which this stub does not do.
        /// </summary>
        public static void LoadLevel(int index) { loadedLevel = index; Engine.loadedLevels.Add(index); }
        public static void Quit() { Engine.quitRequested = true; }
        /// <summary>
        /// This stub only logs the address, while Unity opens it with the system's default handler,
        /// such as a browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class QualitySettings
    {
        internal static int level = 2;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    public static class Input
    {
        internal static readonly HashSet<string> hostHeld = new HashSet<string>(), hostPressed = new HashSet<string>();
        static HashSet<string> held = new HashSet<string>(), prevHeld = new HashSet<string>();

        public static Vector3 mousePosition { get; internal set; }

        internal static string Norm(string name) { return name.Trim().ToLowerInvariant(); }

        public static bool GetKey(string name) { return held.Contains(Norm(name)); }
        public static bool GetKeyDown(string name) { var n = Norm(name); return held.Contains(n) && !prevHeld.Contains(n); }
        public static bool GetMouseButton(int b) { return GetKey("mouse " + b); }
        public static bool GetMouseButtonDown(int b) { return GetKeyDown("mouse " + b); }

        internal static void BeginFrame()
        {
            prevHeld = held;
            held = new HashSet<string>(hostHeld);
            held.UnionWith(hostPressed);
        }
        internal static void EndFrame()
        {
            hostPressed.Clear();
        }
        internal static void ResetAll()
        {
            hostHeld.Clear(); hostPressed.Clear();
            held.Clear(); prevHeld.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Engine.errors.Add(message + ""); Console.Out.WriteLine("Error: " + message); }
    }
}
