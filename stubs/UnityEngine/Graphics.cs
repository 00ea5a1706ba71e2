// Stand-in for Unity's rendering types, which hold their values and draw nothing: UnityEngine.Renderer
// (MeshRenderer, SkinnedMeshRenderer, TrailRenderer), Material, Shader, Texture, Texture2D, RenderTexture,
// Mesh, MeshFilter, Camera, Skybox and QualitySettings.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// These rendering types only hold values and draw nothing; the material getter copies the
    /// shared material once per renderer.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] bool m_enabled = true;
        [SerializeField] Material m_material;
        bool ownCopy;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_material; }
            set { m_material = value; ownCopy = false; }
        }

        // The renderer's own copy, made from the shared material on first use.
        public Material material
        {
            get
            {
                if (!ownCopy)
                {
                    m_material = m_material == null ? new Material((Shader)null) : new Material(m_material) { name = m_material.name + " (Instance)" };
                    ownCopy = true;
                }
                return m_material;
            }
            set { m_material = value; ownCopy = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, unlike Unity, which returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Shader shader;
        public Vector2 mainTextureOffset;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTextureOffset = source.mainTextureOffset;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string name, Color value) { colors[name] = value; }
        Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : Color.white; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public int anisoLevel;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// Empty here, unlike Unity, which copies pixels from the active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>
        /// Always an empty array here, unlike Unity, which returns the encoded PNG data.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public bool isPowerOfTwo;
        public int antiAliasing = 1;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];
        public Bounds bounds;

        public void MarkDynamic() { }
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// A plain shared field here, unlike Unity, whose mesh getter hands back an instance copy
        /// of a shared mesh.
        /// </summary>
        public Mesh mesh;
    }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        public float depth;
        public float farClipPlane = 1000f;
        public float nearClipPlane = 0.3f;
        public bool orthographic;
        public float fieldOfView = 60f;
        public float aspect = 720f / 1280f;
        public float orthographicSize = 5f;

        /// <summary>
        /// Empty here, unlike Unity, which renders the camera's view.
        /// </summary>
        public void Render() { }

    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public static class QualitySettings
    {
        public static int pixelLightCount = 4;
    }
}
