// Stand-in for the Unity engine: the player loop, messages by reflection, object lifetime, cloning,
// and the host side (class Engine), which is not Unity's API: it runs frames and plays the user.
// Time.timeScale scales the game's time, animation and physics; audio plays on in real time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool creatingAsset;
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> timedDestroy = new List<KeyValuePair<Object, float>>();
        static float fixedAccumulator;

        // ---- host API ----
        public static bool quitRequested;
        public static readonly List<int> loadedLevels = new List<int>();
        public static readonly List<string> errors = new List<string>();
        public static readonly List<string> sounds = new List<string>();
        public static List<GuiEntry> LastGui { get { return GUI.last; } }

        public static void Reset()
        {
            foreach (var g in objects.ToArray())
            {
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
            }
            objects.Clear();
            creatingAsset = false;
            pendingDestroy.Clear(); timedDestroy.Clear(); Coroutine.all.Clear();
            fixedAccumulator = 0;
            Time.ResetAll(); Input.ResetAll(); GUI.ResetAll(); Physics.ResetAll(); Resources.ResetAll();
            Random.seed = Random.DefaultSeed;
            Application.loadedLevel = 0;
            Screen.width = 1280; Screen.height = 720;
            QualitySettings.level = 2;
            AudioListener.volume = 1f; AudioListener.pause = false;
            quitRequested = false;
            loadedLevels.Clear(); errors.Clear(); sounds.Clear();
        }

        public static void Frames(int n, float dt = 1f / 60f) { for (int i = 0; i < n; i++) Frame(dt); }
        public static void Frame(float dt = 1f / 60f)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();
            foreach (var b in Behaviours()) if (b.enabled) EnsureStarted(b);
            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Run("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Coroutine.Resume(Coroutine.Wait.Fixed);
            }
            Time.deltaTime = frameDelta;
            Run("Update");
            Coroutine.Resume(Coroutine.Wait.Frame);
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                    if (!c.destroyed && (!(c is Behaviour b) || b.enabled)) c.EngineUpdate(c is AudioSource ? Time.unscaledDeltaTime : frameDelta);
            }
            Run("LateUpdate");
            RenderImage();
            GUI.RunPasses(Behaviours());
            Coroutine.Resume(Coroutine.Wait.EndOfFrame);
            ProcessDestroys();
            Input.EndFrame();
        }

        // The program ends: every behaviour hears OnApplicationQuit.
        public static void Quit() { Run("OnApplicationQuit"); }
        public static void Click(string text) { GUI.pendingClicks.Add(text); }
        public static void Type(string text) { GUI.pendingTyped += text; }
        // A press of the left button over a GUI window is also the GUI's mouse click at the mouse's position;
        // backspace deletes a character in the focused text field.
        public static void HoldKey(string name) { Press(name); Input.hostHeld.Add(Input.Norm(name)); }
        public static void ReleaseKey(string name) { Input.hostHeld.Remove(Input.Norm(name)); }
        public static void PressKey(string name) { Press(name); Input.hostPressed.Add(Input.Norm(name)); }
        static void Press(string name)
        {
            if (Input.Norm(name) == "mouse 0" && GUI.OverWindow(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) GUI.pendingClickAt = true;
            if (Input.Norm(name) == "backspace") GUI.pendingTyped += "\b";
        }
        public static void MoveMouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
        public static string ScreenText()
        {
            var sb = new System.Text.StringBuilder();
            foreach (var e in GUI.last) if (e.color.a > 0 && e.color != Color.black) sb.Append(e).Append('\n');
            return sb.ToString();
        }

        // ---- lifetime ----
        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (var c in g.components) if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            }
            return list;
        }

        static void Run(string message)
        {
            foreach (var b in Behaviours())
            {
                if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                var m = FindMethod(b.GetType(), message, null, true);
                if (m == null) continue;
                EnsureStarted(b);
                // Run goes through Invoke with coroutines allowed. So an Update, FixedUpdate or
                // LateUpdate that returns an IEnumerator is started as a new coroutine on every
                // call, whereas Unity does not allow those methods to be coroutines.
                if (!b.destroyed && b.enabled) Invoke(b, m, null);
            }
        }

        internal static void EnsureStarted(MonoBehaviour b)
        {
            if (b.started || !b.awoken) return;
            b.started = true;
            CallLifecycle(b, "Start");
        }

        static void RenderImage()
        {
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                var cam = g.GetComponent<Camera>();
                if (cam == null || !cam.enabled) continue;
                RenderTexture src = Camera.screenTextures[0], dst = Camera.screenTextures[1];
                foreach (var c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || !mb.enabled || mb.destroyed) continue;
                    var m = FindRenderImage(mb.GetType());
                    if (m == null) continue;
                    EnsureStarted(mb);
                    try { m.Invoke(mb, new object[] { src, dst }); }
                    catch (TargetInvocationException e) { ReportException(e.InnerException); }
                    var t = src; src = dst; dst = t;
                }
            }
        }
        static readonly Dictionary<Type, MethodInfo> renderImage = new Dictionary<Type, MethodInfo>();
        static MethodInfo FindRenderImage(Type t)
        {
            if (renderImage.TryGetValue(t, out var m)) return m;
            foreach (var c in Candidates(t, "OnRenderImage"))
                if (c.GetParameters().Length == 2) { m = c; break; }
            return renderImage[t] = m;
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (c is MonoBehaviour mb)
            {
                CallLifecycle(mb, "Awake");
                if (mb.enabled && !mb.destroyed) CallLifecycle(mb, "OnEnable");
            }
            else c.EngineAwake();
        }

        internal static void OnActivation(GameObject g, bool active)
        {
            if (!g.activeSelf || g.destroyed || g.isAsset) return;
            foreach (var c in g.components.ToArray())
            {
                if (c.destroyed) continue;
                if (active)
                {
                    if (!c.awoken) Awaken(c);
                    else if (c is MonoBehaviour mb && mb.enabled) CallLifecycle(mb, "OnEnable");
                    else if (!(c is MonoBehaviour)) c.EngineAwake();
                }
                else if (c is MonoBehaviour mb && mb.awoken)
                {
                    Coroutine.Stop(mb, null, null);
                    if (mb.enabled) CallLifecycle(mb, "OnDisable");
                }
            }
            foreach (var ch in g.transform.children.ToArray()) OnActivation(ch.go, active);
        }

        internal static void QueueDestroy(Object o, float t)
        {
            if (t > 0) { timedDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); return; }
            if (o.destroyQueued) return;
            o.destroyQueued = true;
            pendingDestroy.Add(o);
        }

        static void ProcessDestroys()
        {
            for (int i = timedDestroy.Count - 1; i >= 0; i--)
                if (Time.time >= timedDestroy[i].Value) { QueueDestroy(timedDestroy[i].Key, 0); timedDestroy.RemoveAt(i); }
            for (int guard = 0; pendingDestroy.Count > 0 && guard < 100; guard++)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) if (!o.destroyed) DestroyNow(o, true);
            }
        }

        internal static void DestroyNow(Object o, bool handlers)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var ch in g.transform.children.ToArray()) DestroyNow(ch.go, handlers);
                foreach (var c in g.components.ToArray()) if (!(c is Transform)) DestroyNow(c, handlers);
                if (g.transform.mParent != null) RemoveRef(g.transform.mParent.children, g.transform);
                RemoveRef(objects, g);
                g.transform.destroyed = true;
                g.destroyed = true;
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            else if (o is Component c)
            {
                if (handlers && c is MonoBehaviour mb && mb.awoken)
                {
                    Coroutine.Stop(mb, null, null);
                    if (mb.enabled && mb.gameObject.activeInHierarchy) CallLifecycle(mb, "OnDisable");
                    CallLifecycle(mb, "OnDestroy");
                }
                c.OnDestroyed();
                RemoveRef(c.go.components, c);
                c.destroyed = true;
            }
            else { o.OnDestroyed(); o.destroyed = true; }
        }

        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        // ---- reflection: lifecycle calls and messages ----
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static MethodInfo[] Candidates(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out var r)) return r;
            var list = new List<MethodInfo>();
            for (var bt = t; bt != null && bt != typeof(MonoBehaviour) && bt != typeof(object); bt = bt.BaseType)
                foreach (var m in bt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 2) list.Add(m);
            return methodCache[(t, name)] = list.ToArray();
        }

        // The most derived method of that name taking no parameter, or one the argument fits.
        internal static MethodInfo FindMethod(Type t, string name, object arg, bool noArgsOnly = false)
        {
            MethodInfo none = null;
            foreach (var m in Candidates(t, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; if (arg == null) return m; }
                else if (ps.Length == 1 && !noArgsOnly)
                {
                    var pt = ps[0].ParameterType;
                    if (arg == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(arg)) return m;
                }
            }
            return none;
        }

        // A method that returns an IEnumerator (a coroutine Start or message handler) is started as a coroutine.
        internal static object Invoke(object target, MethodInfo m, object arg, bool startCoroutine = true)
        {
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (startCoroutine && r is IEnumerator e && target is MonoBehaviour mb) return mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex) { ReportException(ex.InnerException); return null; }
        }

        internal static void CallLifecycle(MonoBehaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name, null, true);
            if (m != null) Invoke(b, m, null);
        }

        internal static bool Send(GameObject g, string message, object arg)
        {
            if (!Object.Alive(g) || !g.activeInHierarchy) return false;
            bool got = false;
            foreach (var c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                var m = FindMethod(mb.GetType(), message, arg);
                if (m == null) continue;
                got = true;
                Invoke(mb, m, arg);
            }
            return got;
        }

        internal static void ReportException(Exception e)
        {
            if (e == null) return;
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            if (typeCache.TryGetValue(name, out var t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var ty in types)
                    if (ty != null && (ty.Name == name || ty.FullName == name) && typeof(Component).IsAssignableFrom(ty)) { t = ty; break; }
                if (t != null) break;
            }
            if (t != null) typeCache[name] = t;
            return t;
        }
    }

    // Instantiate: copies a hierarchy with its components and points references inside the copy at the copy.
    static class Cloner
    {
        internal static Object Instantiate(Object original, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null) return original.CloneAsset();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CopyTree(srcRoot, null, map);
            copy.name = srcRoot.name + "(Clone)";
            if (pos.HasValue) copy.transform.localPosition = pos.Value;
            if (rot.HasValue) copy.transform.localRotation = rot.Value;
            if (!pos.HasValue && srcRoot.transform.parent != null)
            {
                copy.transform.localPosition = srcRoot.transform.position;
                copy.transform.localRotation = srcRoot.transform.rotation;
                copy.transform.localScale = srcRoot.transform.lossyScale;
            }
            foreach (var kv in map)
                if (kv.Value is Component c && !(c is Transform)) Remap(c, map);
            foreach (var kv in map) if (kv.Value is Component c) c.AfterClone();
            if (copy.activeInHierarchy) Awake(copy);
            return map[original] as Object;
        }

        static void Awake(GameObject g)
        {
            foreach (var c in g.components.ToArray()) if (!c.destroyed && !c.awoken) Engine.Awaken(c);
            foreach (var ch in g.transform.children.ToArray()) if (ch.go.activeSelf) Awake(ch.go);
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            bool was = Engine.creatingAsset;
            Engine.creatingAsset = false;
            var g = new GameObject(src.name);
            Engine.creatingAsset = was;
            map[src] = g;
            map[src.transform] = g.transform;
            g.layer = src.layer; g.tag = src.tag; g.hideFlags = src.hideFlags; g.isStatic = src.isStatic;
            if (!src.activeSelf) g.SetActive(false);
            var t = g.transform; var st = src.transform;
            if (parent != null) { t.mParent = parent; parent.children.Add(t); }
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = g;
                CopyFields(c, nc);
                g.components.Add(nc);
                map[c] = nc;
            }
            foreach (var ch in st.children) if (!ch.destroyed) CopyTree(ch.go, t, map);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var r)) return r;
            var list = new List<FieldInfo>();
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NoCopy), false) && !f.IsInitOnly) list.Add(f);
            return fieldCache[t] = list.ToArray();
        }

        static void CopyFields(Component from, Component to)
        {
            // Every instance field is copied, private ones included, except [NoCopy] and readonly
            // fields, which keep what the new object's constructor gave them. Unity's Instantiate
            // copies only serialized fields (public ones or ones marked SerializeField).
            foreach (var f in Fields(from.GetType())) f.SetValue(to, f.GetValue(from));
        }

        static void Remap(Component c, Dictionary<object, object> map)
        {
            // Only arrays and List<T> get new containers here. Any other reference in a field,
            // such as an instance of a plain class, stays shared between original and copy after
            // CopyFields. Unity would give the copy its own instance of a serializable class.
            foreach (var f in Fields(c.GetType()))
            {
                object v = f.GetValue(c);
                if (v == null) continue;
                if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(c, n); }
                else if (v is Array a && !a.GetType().GetElementType().IsPrimitive)
                {
                    var na = (Array)a.Clone();
                    if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()) || a.GetType().GetElementType() == typeof(object))
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out var n)) na.SetValue(n, i);
                    f.SetValue(c, na);
                }
                else if (v is Array pa) f.SetValue(c, pa.Clone());
                else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) nl.Add(e is Object eo && map.TryGetValue(eo, out var n) ? n : e);
                    f.SetValue(c, nl);
                }
            }
        }
    }
}
