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
        public static float timeSinceLevelLoad { get { return time; } }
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

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13 }

    public static class Application
    {
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
        public static string persistentDataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get { return "Level" + loadedLevel; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
        public static void LoadLevel(int index) { loadedLevel = index; Engine.loadedLevels.Add(index); }
        public static void Quit() { Engine.quitRequested = true; }
        public static void OpenURL(string url) { Engine.openedUrls.Add(url); Debug.Log("OpenURL: " + url); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static bool fullScreen { get; set; }
        public static bool showCursor { get; set; } = true;
        public static bool lockCursor { get; set; }
        public static float dpi { get { return 96f; } }
    }

    public static class QualitySettings
    {
        internal static int level = 2;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public static class Input
    {
        internal static readonly HashSet<string> hostHeld = new HashSet<string>(), hostPressed = new HashSet<string>();
        internal static readonly HashSet<int> hostMouseHeld = new HashSet<int>(), pendingMouseClicks = new HashSet<int>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> held = new HashSet<string>(), prevHeld = new HashSet<string>();
        static HashSet<int> mouse = new HashSet<int>(), prevMouse = new HashSet<int>();

        public static Vector3 mousePosition { get; internal set; }
        public static string inputString { get; internal set; } = "";
        public static bool anyKey { get { return held.Count > 0 || mouse.Count > 0; } }
        public static bool anyKeyDown { get { foreach (var k in held) if (!prevHeld.Contains(k)) return true; return false; } }

        internal static string Norm(string name) { return name.Trim().ToLowerInvariant(); }
        internal static string Name(KeyCode k)
        {
            if (k >= KeyCode.A && k <= KeyCode.Z) return ((char)k).ToString();
            if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return ((char)k).ToString();
            if (k >= KeyCode.F1 && k <= KeyCode.F12) return "f" + (k - KeyCode.F1 + 1);
            switch (k)
            {
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.RightArrow: return "right";
                case KeyCode.LeftShift: return "left shift";
                case KeyCode.RightShift: return "right shift";
                case KeyCode.LeftControl: return "left ctrl";
                case KeyCode.RightControl: return "right ctrl";
                case KeyCode.LeftAlt: return "left alt";
                case KeyCode.RightAlt: return "right alt";
                case KeyCode.Mouse0: return "mouse 0";
                case KeyCode.Mouse1: return "mouse 1";
                case KeyCode.Mouse2: return "mouse 2";
                default: return k.ToString().ToLowerInvariant();
            }
        }

        public static bool GetKey(string name) { return held.Contains(Norm(name)); }
        public static bool GetKeyDown(string name) { var n = Norm(name); return held.Contains(n) && !prevHeld.Contains(n); }
        public static bool GetKeyUp(string name) { var n = Norm(name); return !held.Contains(n) && prevHeld.Contains(n); }
        public static bool GetKey(KeyCode k) { return k >= KeyCode.Mouse0 ? GetMouseButton(k - KeyCode.Mouse0) : GetKey(Name(k)); }
        public static bool GetKeyDown(KeyCode k) { return k >= KeyCode.Mouse0 ? GetMouseButtonDown(k - KeyCode.Mouse0) : GetKeyDown(Name(k)); }
        public static bool GetKeyUp(KeyCode k) { return k >= KeyCode.Mouse0 ? GetMouseButtonUp(k - KeyCode.Mouse0) : GetKeyUp(Name(k)); }
        public static bool GetButton(string name) { return GetKey(name); }
        public static bool GetButtonDown(string name) { return GetKeyDown(name); }
        public static bool GetButtonUp(string name) { return GetKeyUp(name); }
        public static bool GetMouseButton(int b) { return mouse.Contains(b) || held.Contains("mouse " + b); }
        public static bool GetMouseButtonDown(int b) { return GetMouseButton(b) && !prevMouse.Contains(b) && !prevHeld.Contains("mouse " + b); }
        public static bool GetMouseButtonUp(int b) { return !GetMouseButton(b) && (prevMouse.Contains(b) || prevHeld.Contains("mouse " + b)); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0f; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }

        internal static void BeginFrame()
        {
            prevHeld = held;
            held = new HashSet<string>(hostHeld);
            held.UnionWith(hostPressed);
            prevMouse = mouse;
            mouse = new HashSet<int>(hostMouseHeld);
            mouse.UnionWith(pendingMouseClicks);
            inputString = GUI.pendingTyped;
        }
        internal static void EndFrame()
        {
            hostPressed.Clear();
            pendingMouseClicks.Clear();
        }
        internal static void ResetAll()
        {
            hostHeld.Clear(); hostPressed.Clear(); hostMouseHeld.Clear(); pendingMouseClicks.Clear(); axes.Clear();
            held.Clear(); prevHeld.Clear(); mouse.Clear(); prevMouse.Clear();
            mousePosition = Vector3.zero; inputString = "";
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Engine.errors.Add(message + ""); Console.Out.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Engine.ReportException(e); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
        public static void Break() { }
        public static bool isDebugBuild { get { return false; } }
    }
}
