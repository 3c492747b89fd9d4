// Stand-in for the Unity engine: renderers, materials, textures, meshes, camera, lights and legacy particles.
// Nothing is drawn; values are kept so they can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        public bool isSupported { get { return true; } }
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out var s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public int renderQueue = -1;
        Dictionary<string, object> props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            props = new Dictionary<string, object>(source.props);
        }
        public Material(string contents) { name = ""; shader = Shader.Find("Diffuse"); }

        T Get<T>(string p, T def) { return props.TryGetValue(p, out var v) && v is T t ? t : def; }
        public bool HasProperty(string p) { return props.ContainsKey(p); }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public void SetColor(string p, Color c) { props[p] = c; }
        public Color GetColor(string p) { return Get(p, Color.white); }
        public void SetTexture(string p, Texture t) { props[p] = t; }
        public Texture GetTexture(string p) { return Get<Texture>(p, null); }
        public void SetFloat(string p, float f) { props[p] = f; }
        public float GetFloat(string p) { return Get(p, 0f); }
        public void SetInt(string p, int i) { props[p] = (float)i; }
        public int GetInt(string p) { return (int)Get(p, 0f); }
        public void SetVector(string p, Vector4 v) { props[p] = v; }
        public Vector4 GetVector(string p) { return Get(p, Vector4.zero); }
        public void SetTextureOffset(string p, Vector2 v) { props[p + "_ST.offset"] = v; }
        public Vector2 GetTextureOffset(string p) { return Get(p + "_ST.offset", Vector2.zero); }
        public void SetTextureScale(string p, Vector2 v) { props[p + "_ST.scale"] = v; }
        public Vector2 GetTextureScale(string p) { return Get(p + "_ST.scale", Vector2.one); }
        public void CopyPropertiesFromMaterial(Material m) { props = new Dictionary<string, object>(m.props); }
        internal override Object CloneAsset() { return new Material(this) { name = name + "(Clone)" }; }
    }

    public class Texture : Object
    {
        internal int w = 64, h = 64;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
        public TextureWrapMode wrapMode;
        public FilterMode filterMode = FilterMode.Bilinear;
        public int anisoLevel = 1;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format;
        public int mipmapCount { get { return 1; } }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = width; h = height; this.format = format; name = "";
            pixels = new Color[Math.Max(0, width * height)];
        }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
        public Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < w && y < h ? pixels[y * w + x] : Color.clear; }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] c) { Array.Copy(c, pixels, Math.Min(c.Length, pixels.Length)); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int width, int height) { w = width; h = height; pixels = new Color[width * height]; return true; }
        internal override Object CloneAsset() { var t = (Texture2D)base.CloneAsset(); t.pixels = (Color[])pixels.Clone(); return t; }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { w = width; h = height; this.depth = depth; name = ""; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public bool Create() { return true; }
        public void Release() { }
        public bool IsCreated() { return true; }
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depth) { return new RenderTexture(width, height, depth); }
        public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format) { return new RenderTexture(width, height, depth, format); }
        public static void ReleaseTemporary(RenderTexture t) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { Engine.blitCount++; }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { Engine.blitCount++; }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { Engine.blitCount++; }
        public static void DrawTexture(Rect r, Texture t) { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public Mesh() { name = ""; }
        public int vertexCount { get { return vertices.Length; } }
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
        public void RecalculateNormals() { }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        internal override Object CloneAsset()
        {
            var m = (Mesh)base.CloneAsset();
            m.vertices = (Vector3[])vertices.Clone(); m.normals = (Vector3[])normals.Clone(); m.uv = (Vector2[])uv.Clone();
            m.colors = (Color[])colors.Clone(); m.triangles = (int[])triangles.Clone();
            return m;
        }
    }

    public class MeshFilter : Component
    {
        Mesh shared; bool instanced;
        public Mesh sharedMesh { get { return shared; } set { shared = value; instanced = false; } }
        public Mesh mesh
        {
            get
            {
                if (!instanced && shared != null) { shared = (Mesh)shared.CloneAsset(); shared.name = shared.name.Replace("(Clone)", " Instance"); instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }

    public class Renderer : Component
    {
        bool mEnabled = true;
        Material[] mats = new Material[0];
        bool instanced;
        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
        public bool castShadows = true, receiveShadows = true;
        public int sortingOrder;
        public bool isVisible { get { return mEnabled; } }
        public Bounds bounds { get { return new Bounds(transform.position, lossyOr1()); } }
        Vector3 lossyOr1() { var s = transform.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; instanced = false; }
        }
        public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); instanced = false; } }
        // Reading material gives this renderer its own copy of the shared material, once.
        public Material material
        {
            get { MakeInstances(); return mats.Length > 0 ? mats[0] : null; }
            set { MakeInstances(); if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        public Material[] materials { get { MakeInstances(); return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); instanced = true; } }
        void MakeInstances()
        {
            if (instanced) return;
            instanced = true;
            for (int i = 0; i < mats.Length; i++)
                if (mats[i] != null) mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
        }
        internal override void AfterClone() { mats = (Material[])mats.Clone(); }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
        public bool updateWhenOffscreen;
    }
    public class LineRenderer : Renderer
    {
        public void SetVertexCount(int n) { }
        public void SetPosition(int i, Vector3 p) { }
        public void SetWidth(float a, float b) { }
        public void SetColors(Color a, Color b) { }
        public bool useWorldSpace = true;
    }

    public class Camera : Behaviour
    {
        internal static readonly RenderTexture[] screenTextures = { new RenderTexture(1280, 720, 24), new RenderTexture(1280, 720, 24) };
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float aspect { get { return pixelWidth / (float)pixelHeight; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public Rect pixelRect { get { return new Rect(0, 0, pixelWidth, pixelHeight); } }

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var g in Engine.objects)
                {
                    if (g.destroyed || !g.activeInHierarchy) continue;
                    var c = g.GetComponent<Camera>();
                    if (c == null || !c.enabled) continue;
                    if (g.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o); } }

        // Pixels per unit at distance 1 along the view direction.
        float Focal { get { return pixelHeight * 0.5f / (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (orthographic)
            {
                float k = pixelHeight * 0.5f / orthographicSize;
                return new Vector3(pixelWidth * 0.5f + d.x * k, pixelHeight * 0.5f + d.y * k, d.z);
            }
            float f = Focal, z = d.z == 0 ? 1e-6f : d.z;
            return new Vector3(pixelWidth * 0.5f + d.x * f / z, pixelHeight * 0.5f + d.y * f / z, d.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 d;
            if (orthographic)
            {
                float k = pixelHeight * 0.5f / orthographicSize;
                d = new Vector3((s.x - pixelWidth * 0.5f) / k, (s.y - pixelHeight * 0.5f) / k, s.z);
            }
            else
            {
                float f = Focal;
                d = new Vector3((s.x - pixelWidth * 0.5f) * s.z / f, (s.y - pixelHeight * 0.5f) * s.z / f, s.z);
            }
            return transform.position + transform.rotation * d;
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z)); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        public Ray ScreenPointToRay(Vector3 s)
        {
            var p = ScreenToWorldPoint(new Vector3(s.x, s.y, 1f));
            var o = orthographic ? ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)) : transform.position;
            return new Ray(o, p - o);
        }
        public void Render() { }
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public float intensity = 1f, range = 10f, spotAngle = 30f;
        public Color color = Color.white;
    }

    public class ParticleEmitter : Component
    {
        bool mEnabled = true;
        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
        public bool emit = true, useWorldSpace = true;
        public float minEmission = 10, maxEmission = 10, minEnergy = 3, maxEnergy = 3, minSize = 0.1f, maxSize = 0.1f;
        public Vector3 worldVelocity, localVelocity, rndVelocity;
        public int particleCount { get; internal set; }
        public void Emit() { particleCount += (int)Random.Range(minEmission, maxEmission); }
        public void Emit(int count) { particleCount += count; }
        public void ClearParticles() { particleCount = 0; }
    }
    public class ParticleAnimator : Component
    {
        public Vector3 force, rndForce, worldRotationAxis, localRotationAxis;
        public bool autodestruct, doesAnimateColor = true;
        public float sizeGrow, damping = 1f;
        public Color[] colorAnimation = new Color[5];
    }
    public class ParticleRenderer : Renderer
    {
        public float lengthScale, velocityScale, maxParticleSize = 0.25f;
    }
    public class ParticleSystem : Component
    {
        public float gravityModifier, startSize = 1f, startSpeed = 5f, startLifetime = 5f, emissionRate = 10f, playbackSpeed = 1f, duration = 5f;
        public Color startColor = Color.white;
        public bool enableEmission = true, loop = true, playOnAwake = true;
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        public int particleCount { get; private set; }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void Clear() { particleCount = 0; }
        public void Emit(int count) { particleCount += count; }
        internal override void EngineAwake() { if (playOnAwake) isPlaying = true; }
    }
}
