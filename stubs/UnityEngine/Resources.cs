// Stand-in for the Unity engine: Resources.Load of blank placeholder assets from Data/Resources/.
//
// Resources.Load(path) looks for Data/Resources/<path><ext> and caches the result by path:
//   .mat     a Material named after the file. Optional lines:  shader NAME  /  color R G B A  (floats 0..1)
//   .prefab  a GameObject kept out of the scene (not updated, no Awake) for Instantiate to copy. One line per
//            object:  PATH: Type, Type, ...   where PATH is "." for the root, or a slash path of child names
//            ("Sticker", "Body/Head"; missing parents are made). Types are component class names looked up in
//            every loaded assembly (game classes and engine ones such as MeshRenderer, BoxCollider, Rigidbody,
//            AudioSource, Animation). A line  PATH: layer N  sets the layer. A line  PATH: Type.member[.member] = VALUE
//            sets a serialized value: an enum name, a number, true/false, a vector "X Y Z", a quaternion "X Y Z W", text, an
//            asset path (a prefab for an object or component reference) or else a child path ("." the root), or for an
//            array its elements separated by commas. As in
//            Unity, the game's components hold "" for unset strings, empty arrays and lists, and an instance of
//            each [Serializable] class. Blank lines and # comments are skipped.
//   .png .jpg .tex         a blank 64x64 Texture2D named after the file
//   .ogg .wav .clip        a blank AudioClip named after the file; its length in seconds may be the file's
//                          content (one number), else 1 second
//   .anim    an AnimationClip named after the file; optional lines  length SECONDS  /  event TIME FUNCTION
// Returns null when nothing exists at the path.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] exts = { ".prefab", ".mat", ".png", ".jpg", ".tex", ".ogg", ".wav", ".clip", ".anim" };
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        internal static void ResetAll() { cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.Name;
            if (cache.TryGetValue(key, out var o) && Object.Alive(o)) return o;
            string baseName = Path.Combine(Application.dataPath, "Resources", path);
            foreach (var ext in exts)
            {
                string file = baseName + ext;
                if (!File.Exists(file)) continue;
                o = LoadFile(file, ext, Path.GetFileName(path));
                if (o != null && type.IsInstanceOfType(o)) { cache[key] = o; return o; }
            }
            return null;
        }

        static Object LoadFile(string file, string ext, string name)
        {
            var lines = File.ReadAllLines(file);
            switch (ext)
            {
                case ".mat": return LoadMaterial(lines, name);
                case ".prefab": return LoadPrefab(lines, name, file);
                case ".ogg": case ".wav": case ".clip":
                    float len = 1f;
                    if (lines.Length > 0) float.TryParse(lines[0].Trim(), NumberStyles.Float, inv, out len);
                    return AudioClip.Blank(name, len);
                case ".anim": return LoadAnim(lines, name);
                default: return new Texture2D(64, 64) { name = name };
            }
        }

        static IEnumerable<string[]> Words(string[] lines)
        {
            foreach (var raw in lines)
            {
                var l = raw.Trim();
                if (l.Length == 0 || l.StartsWith("#")) continue;
                yield return l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            }
        }
        static float F(string s) { return float.Parse(s, inv); }

        static Material LoadMaterial(string[] lines, string name)
        {
            var m = new Material(Shader.Find("Diffuse")) { name = name };
            foreach (var w in Words(lines))
            {
                if (w[0] == "shader" && w.Length > 1) m.shader = Shader.Find(string.Join(" ", w, 1, w.Length - 1));
                else if (w[0] == "color" && w.Length >= 4) m.color = new Color(F(w[1]), F(w[2]), F(w[3]), w.Length > 4 ? F(w[4]) : 1f);
            }
            return m;
        }

        static AnimationClip LoadAnim(string[] lines, string name)
        {
            var c = new AnimationClip { name = name, length = 1f };
            foreach (var w in Words(lines))
            {
                if (w[0] == "length" && w.Length > 1) c.length = F(w[1]);
                else if (w[0] == "event" && w.Length > 2) c.AddEvent(new AnimationEvent(F(w[1]), w[2]));
            }
            return c;
        }

        static GameObject LoadPrefab(string[] lines, string name, string file)
        {
            bool was = Engine.creatingAsset;
            Engine.creatingAsset = true;
            try
            {
                var root = new GameObject(name);
                foreach (var raw in lines)
                {
                    var l = raw.Trim();
                    if (l.Length == 0 || l.StartsWith("#")) continue;
                    int colon = l.IndexOf(':');
                    string path = (colon < 0 ? l : l.Substring(0, colon)).Trim();
                    string rest = colon < 0 ? "" : l.Substring(colon + 1).Trim();
                    var go = path == "." || path == "" ? root : Child(root, path);
                    if (rest.StartsWith("layer ")) { go.layer = int.Parse(rest.Substring(6).Trim(), inv); continue; }
                    int eq = rest.IndexOf('=');
                    if (eq > 0) { Set(root, go, rest.Substring(0, eq).Trim(), rest.Substring(eq + 1).Trim()); continue; }
                    foreach (var tn in rest.Split(','))
                    {
                        var n = tn.Trim();
                        if (n.Length == 0) continue;
                        var t = Engine.FindType(n);
                        if (t == null) Debug.LogWarning("Prefab " + file + ": no component type " + n);
                        else go.AddComponent(t);
                    }
                }
                return root;
            }
            finally { Engine.creatingAsset = was; }
        }

        internal static void Defaults(object o, int depth)
        {
            if (depth > 3 || o.GetType().Assembly == typeof(Object).Assembly) return;
            foreach (var f in o.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(o) != null) continue;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var v = Activator.CreateInstance(t);
                    Defaults(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        static void Set(GameObject root, GameObject go, string lhs, string value)
        {
            var names = lhs.Split('.');
            Type ct = Engine.FindType(names[0]);
            object o = ct != null ? go.GetComponent(ct) : null;
            for (int i = 1; o != null && i < names.Length; i++)
            {
                var f = o.GetType().GetField(names[i]);
                var p = f == null ? o.GetType().GetProperty(names[i]) : null;
                if (f == null && p == null) break;
                if (i < names.Length - 1) { o = f != null ? f.GetValue(o) : p.GetValue(o); continue; }
                object v = Value(root, f != null ? f.FieldType : p.PropertyType, value);
                if (f != null) f.SetValue(o, v); else p.SetValue(o, v);
                return;
            }
            Debug.LogWarning("Prefab " + root.name + ": cannot set " + lhs);
        }

        static object Value(GameObject root, Type t, string s)
        {
            if (t.IsEnum) return Enum.Parse(t, s);
            if (t == typeof(string)) return s;
            if (t == typeof(Vector3)) { var w = s.Split(' '); return new Vector3(F(w[0]), F(w[1]), F(w[2])); }
            if (t == typeof(Quaternion)) { var w = s.Split(' '); return new Quaternion(F(w[0]), F(w[1]), F(w[2]), F(w[3])); }
            if (t.IsArray)
            {
                var parts = s.Split(',');
                var a = Array.CreateInstance(t.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++) a.SetValue(Value(root, t.GetElementType(), parts[i].Trim()), i);
                return a;
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var go = Load(s, typeof(GameObject)) as GameObject ?? Child(root, s);
                return t == typeof(GameObject) ? go : go.GetComponent(t);
            }
            if (typeof(Object).IsAssignableFrom(t)) return Load(s, t);
            return Convert.ChangeType(s, t, inv);
        }

        static GameObject Child(GameObject root, string path)
        {
            var cur = root.transform;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0 || part == ".") continue;
                var next = cur.Find(part);
                if (next == null)
                {
                    var g = new GameObject(part);
                    g.transform.mParent = cur;
                    cur.children.Add(g.transform);
                    next = g.transform;
                }
                cur = next;
            }
            return cur.gameObject;
        }
    }
}
