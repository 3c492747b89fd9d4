// Stand-in for the Unity engine: renderers, materials, textures, meshes, camera, lights and legacy particles.
// Nothing is drawn; values are kept so they can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        /// <summary>
        /// Find never returns null here: an unknown name makes and caches a new Shader under that
        /// name, so the same name always gives the same object, whereas Unity returns null for a
        /// shader it cannot find.
        /// </summary>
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

        T Get<T>(string p, T def) { return props.TryGetValue(p, out var v) && v is T t ? t : def; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetColor(string p, Color c) { props[p] = c; }
        public Color GetColor(string p) { return Get(p, Color.white); }
        public void SetTexture(string p, Texture t) { props[p] = t; }
        public Texture GetTexture(string p) { return Get<Texture>(p, null); }
        public void SetFloat(string p, float f) { props[p] = f; }
        public void SetTextureOffset(string p, Vector2 v) { props[p + "_ST.offset"] = v; }
        public Vector2 GetTextureOffset(string p) { return Get(p + "_ST.offset", Vector2.zero); }
        public void SetTextureScale(string p, Vector2 v) { props[p + "_ST.scale"] = v; }
        internal override Object CloneAsset() { return new Material(this) { name = name + "(Clone)" }; }
    }

    public class Texture : Object
    {
        internal int w = 64, h = 64;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = width; h = height; this.format = format; name = "";
            pixels = new Color[Math.Max(0, width * height)];
        }
        /// <summary>
        /// Coordinates outside the texture are simply ignored here, whereas Unity clamps or repeats
        /// them according to the texture's wrap mode.
        /// </summary>
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
        /// <summary>
        /// Apply does nothing in this stub; in Unity it uploads the pixels set by SetPixel to the
        /// GPU.
        /// </summary>
        public void Apply() { }
        internal override Object CloneAsset() { var t = (Texture2D)base.CloneAsset(); t.pixels = (Color[])pixels.Clone(); return t; }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTexture(int width, int height, int depth) { w = width; h = height; this.depth = depth; name = ""; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Blit does nothing here, so dest keeps its contents; Unity draws source into dest through
        /// the material's shader.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];
        public int vertexCount { get { return vertices.Length; } }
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

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; instanced = false; }
        }
        // Reading material gives this renderer its own copy of the shared material, once.
        public Material material
        {
            get { MakeInstances(); return mats.Length > 0 ? mats[0] : null; }
            set { MakeInstances(); if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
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

    public class Camera : Behaviour
    {
        internal static readonly RenderTexture[] screenTextures = { new RenderTexture(1280, 720, 24), new RenderTexture(1280, 720, 24) };
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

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
    }

    public class Light : Behaviour
    {
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }
    public class ParticleAnimator : Component
    {
        public Vector3 force;
    }
    public class ParticleRenderer : Renderer
    {
    }
    public class ParticleSystem : Component
    {
        public float gravityModifier;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        internal override void EngineAwake() { if (playOnAwake) isPlaying = true; }
    }
}
