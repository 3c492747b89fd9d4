// Stand-in for the Unity engine: the object model (Object, Component, Behaviour, MonoBehaviour, GameObject).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    // Marks engine bookkeeping fields that Instantiate must not copy.
    [AttributeUsage(AttributeTargets.Field)] internal sealed class NoCopy : Attribute { }

    public class Object
    {
        [NoCopy] internal bool destroyed;
        [NoCopy] internal bool destroyQueued;
        [NoCopy] readonly int id = ++nextId;
        static int nextId;
        string mName = "";

        public virtual string name { get { return mName; } set { mName = value; } }
        public HideFlags hideFlags;

        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !this); }
        public override int GetHashCode() { return id; }

        internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.QueueDestroy(obj, t); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, position, rotation); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type t) { var a = FindObjectsOfType(t); return a.Length > 0 ? a[0] : null; }
        public static Object[] FindObjectsOfType(Type t)
        {
            var list = new List<Object>();
            foreach (var go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                if (t.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.components) if (t.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        // Copy for Instantiate of a plain asset (material, texture, clip).
        internal virtual Object CloneAsset() { var o = (Object)MemberwiseClone(); o.destroyed = false; o.name = name + "(Clone)"; return o; }
        internal virtual void OnDestroyed() { }
    }

    public class Component : Object
    {
        [NoCopy] internal GameObject go;
        [NoCopy] internal bool awoken;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go != null ? go.transform : null; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public Component[] GetComponentsInChildren(Type t) { return go.GetComponentsInChildren(t, false); }
        public void SendMessage(string m, object v) { go.SendMessage(m, v, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string m, SendMessageOptions o) { go.SendMessage(m, null, o); }
        public void SendMessage(string m, object v, SendMessageOptions o) { go.SendMessage(m, v, o); }
        public void SendMessageUpwards(string m, SendMessageOptions o) { go.SendMessageUpwards(m, null, o); }

        // Engine hooks for built-in components.
        internal virtual void EngineAwake() { }
        internal virtual void EngineUpdate(float dt) { }
        internal virtual void AfterClone() { }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;
        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && go != null && go.activeInHierarchy && !destroyed)
                    Engine.CallLifecycle(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NoCopy] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var r = Engine.Invoke(this, m, value, false) as IEnumerator;
            return r == null ? null : Coroutine.Start(this, r, methodName);
        }
        public void StopCoroutine(string methodName) { Coroutine.Stop(this, methodName, null); }
    }

    public sealed class GameObject : Object
    {
        [NoCopy] internal readonly List<Component> components = new List<Component>();
        [NoCopy] internal bool isAsset;
        [NoCopy] readonly Transform mTransform;
        bool mActive = true;

        /// <summary>
        /// Any integer layer and any tag string are accepted, because these are plain fields. In
        /// Unity they are properties that reject a layer outside 0 to 31 and a tag not defined in
        /// the project.
        /// </summary>
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            isAsset = Engine.creatingAsset;
            mTransform = new Transform();
            mTransform.go = this;
            components.Add(mTransform);
            if (!isAsset) Engine.objects.Add(this);
            foreach (var t in types) AddComponent(t);
        }

        public Transform transform { get { return mTransform; } }
        public bool activeSelf { get { return mActive; } }
        public bool activeInHierarchy { get { return mActive && !destroyed && (mTransform.parent == null || mTransform.parent.go.activeInHierarchy); } }
        public bool isStatic;

        public void SetActive(bool value)
        {
            if (mActive == value) return;
            bool was = activeInHierarchy;
            if (!value && was) Engine.OnActivation(this, false);
            mActive = value;
            if (value && !was && activeInHierarchy) Engine.OnActivation(this, true);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            if (t == typeof(Transform)) return mTransform;
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            Resources.Defaults(c, 0);
            components.Add(c);
            if (!isAsset && activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t)
        {
            foreach (var c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component GetComponentInChildren(Type t)
        {
            var all = GetComponentsInChildren(t, false);
            return all.Length > 0 ? all[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(this, t, includeInactive, list, true);
            return list.ToArray();
        }
        static void Collect(GameObject g, Type t, bool inactive, List<Component> list, bool self)
        {
            if (g.destroyed || (!self && !inactive && !g.mActive)) return;
            foreach (var c in g.components) if (!c.destroyed && t.IsInstanceOfType(c)) list.Add(c);
            foreach (var ch in g.mTransform.children) Collect(ch.go, t, inactive, list, false);
        }

        public void SendMessage(string m, object v) { SendMessage(m, v, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string m, SendMessageOptions o) { SendMessage(m, null, o); }
        public void SendMessage(string m, object v, SendMessageOptions o)
        {
            if (!Engine.Send(this, m, v) && o == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + m + " has no receiver!");
        }
        public void SendMessageUpwards(string m, object v, SendMessageOptions o)
        {
            bool got = false;
            for (var t = mTransform; t != null; t = t.parent) got |= Engine.Send(t.go, m, v);
            if (!got && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + m + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            foreach (var g in Engine.objects)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (name.IndexOf('/') < 0) { if (g.name == name) return g; }
                else if (g.mTransform.parent == null)
                {
                    string n = name.TrimStart('/');
                    int i = n.IndexOf('/');
                    if (g.name != n.Substring(0, i)) continue;
                    var t = g.mTransform.Find(n.Substring(i + 1));
                    if (t != null && t.go.activeInHierarchy) return t.go;
                }
            }
            return null;
        }
    }
}
