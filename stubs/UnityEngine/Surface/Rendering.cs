// Stands in for the engine's rendering classes: renderers, materials, shaders, textures, meshes, lights, render and quality settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_materials = new Material[] { new Material((Shader)null) };
        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public bool useLightProbes { get; set; }
        /// <summary>
        /// True for any enabled renderer on an active object, where Unity answers true only while
        /// some camera sees it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        // the box of its mesh (the MeshFilter's vertices) in world space; without one, its position
        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                Vector3[] vs = f != null && f.sharedMesh != null ? f.sharedMesh.vertices : new Vector3[0];
                if (vs.Length == 0) return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero);
                Bounds b = new Bounds(transform.TransformPoint(vs[0]), Vector3.zero);
                foreach (Vector3 v in vs) b.Encapsulate(transform.TransformPoint(v));
                return b;
            }
        }
        /// <summary>
        /// Hands back the shared instance itself, so a change also shows on sharedMaterial and on
        /// every other holder of that material; Unity copies the material on first access.
        /// </summary>
        public Material material { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return m_materials; } set { m_materials = value ?? new Material[0]; } }
        public Material[] sharedMaterials { get { return m_materials; } set { materials = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public void Clear() { }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Mesh mesh { get; set; }
        public float lengthScale { get; set; } = 2f;
    }

    public class Shader : Object
    {
        public bool isSupported { get { return true; } }
        /// <summary>
        /// Never null: any name gives a new shader of that name, where Unity returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
        public static void WarmupAllShaders() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            if (source == null) return;
            shader = source.shader; name = source.name;
            foreach (KeyValuePair<string, object> kv in source.m_props) m_props[kv.Key] = kv.Value;
        }
        public Material(string contents) { name = contents; }
        Material() { SetTexture("_MainTex", new Texture2D(2, 2)); } // the loader's placeholder for a material with art: its texture blank

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get("#off_MainTex", Vector2.zero); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return Get("#scl_MainTex", Vector2.one); } set { SetTextureScale("_MainTex", value); } }
        public string[] shaderKeywords { get; set; } = new string[0];

        T Get<T>(string key, T def) { object v; return m_props.TryGetValue(key, out v) && v is T ? (T)v : def; }
        /// <summary>
        /// True only for a name already set here (a texture under its #tex key), so a fresh
        /// material answers false even for _Color; Unity asks the shader whether it declares the
        /// property.
        /// </summary>
        public bool HasProperty(string name) { return m_props.ContainsKey(name) || m_props.ContainsKey("#tex" + name); }
        public void SetFloat(string name, float value) { m_props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInt(string name, int value) { m_props[name] = (float)value; }
        public int GetInt(string name) { return (int)Get(name, 0f); }
        public void SetColor(string name, Color value) { m_props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetTexture(string name, Texture value) { m_props["#tex" + name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>("#tex" + name, null); }
        public void SetTextureOffset(string name, Vector2 value) { m_props["#off" + name] = value; }
        public void SetTextureScale(string name, Vector2 value) { m_props["#scl" + name] = value; }
        /// <summary>
        /// Keywords are dropped and shaderKeywords stays as it was, unlike Unity, which adds the
        /// keyword to it.
        /// </summary>
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
        public void SetPass(int pass) { }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }

    public class Texture : Object
    {
        protected int m_width = 4, m_height = 4;
        public virtual int width { get { return m_width; } set { m_width = value; } }
        public virtual int height { get { return m_height; } set { m_height = value; } }
    }

    public class Texture2D : Texture
    {
        Color[] m_pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_width = Math.Max(1, width); m_height = Math.Max(1, height); this.format = format;
            m_pixels = new Color[m_width * m_height];
        }
        public TextureFormat format { get; private set; }

        public Color GetPixel(int x, int y) { x = Mathf.Clamp(x, 0, m_width - 1); y = Mathf.Clamp(y, 0, m_height - 1); return m_pixels[y * m_width + x]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_width && y < m_height) m_pixels[y * m_width + x] = c; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int w, int h) { m_width = Math.Max(1, w); m_height = Math.Max(1, h); m_pixels = new Color[m_width * m_height]; return true; }
        public bool Resize(int w, int h, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(w, h); }
        /// <summary>
        /// Copies nothing, so the texture keeps its pixels, unlike Unity, which reads them from the
        /// active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        // Image bytes are not decoded: the texture keeps its size and stays blank.
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_width = width; m_height = height; this.depth = depth; this.format = format;
        }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public static RenderTexture active { get; set; }
        public bool Create() { return true; }
        public void Release() { }
        public bool IsCreated() { return true; }
    }

    public class Cubemap : Texture
    {
        public Cubemap(int size, TextureFormat format, bool mipmap) { m_width = m_height = size; }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Rect rect { get; set; }
        public Texture2D texture { get; set; }
        public Vector2 pivot { get; set; }
        /// <summary>
        /// Always 100 pixels a unit, centred on the origin: a 200 x 100 rect made with
        /// pixelsPerUnit 50 gives size (2, 1, 0) here but (4, 2, 0) in Unity, which also offsets
        /// the box by the pivot.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0f)); } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { Sprite s = new Sprite(); s.texture = texture; s.rect = rect; s.pivot = pivot; return s; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
        public void Clear(bool keepVertexLayout) { Clear(); }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void Optimize() { }
    }

    public class MeshFilter : Component
    {
        Mesh m_mesh;
        /// <summary>
        /// Returns the shared mesh itself, unlike Unity, which gives the filter its own copy on
        /// first access.
        /// </summary>
        public Mesh mesh { get { if (m_mesh == null) m_mesh = new Mesh(); return m_mesh; } set { m_mesh = value; } }
        public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
    }

    public class LODGroup : Component
    {
        public bool enabled { get; set; } = true;
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public int cullingMask { get; set; } = -1;
    }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public sealed class RenderSettings : Object
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static float haloStrength { get; set; } = 0.5f;
        public static float flareStrength { get; set; } = 1f;
        public static Material skybox { get; set; } = new Material((Shader)null); // the scene's skybox: blank, as missing art
    }

    public enum ShadowProjection { CloseFit = 0, StableFit = 1 }
    public enum ColorSpace { Uninitialized = -1, Gamma = 0, Linear = 1 }
    public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }
    public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }

    public sealed class QualitySettings : Object
    {
        static int s_level = 2;
        public static string[] names { get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        public static int GetQualityLevel() { return s_level; }
        public static void SetQualityLevel(int index) { s_level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = index; }
        public static int vSyncCount { get; set; }
        public static bool softVegetation { get; set; }
        public static ShadowProjection shadowProjection { get; set; }
        public static float shadowDistance { get; set; } = 40f;
        public static int shadowCascades { get; set; } = 1;
        public static int pixelLightCount { get; set; } = 1;
        public static int particleRaycastBudget { get; set; } = 64;
        public static int maximumLODLevel { get; set; }
        public static int maxQueuedFrames { get; set; } = 2;
        public static int masterTextureLimit { get; set; }
        public static float lodBias { get; set; } = 1f;
        public static ColorSpace desiredColorSpace { get { return ColorSpace.Gamma; } }
        public static ColorSpace activeColorSpace { get { return ColorSpace.Gamma; } }
        public static BlendWeights blendWeights { get; set; } = BlendWeights.TwoBones;
        public static int antiAliasing { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; }
    }

    public class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
    }

    public sealed class GL
    {
        public const int TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7, LINES = 1;
        public static void Vertex(Vector3 v) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Color(Color c) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void Viewport(Rect r) { }
    }
}
