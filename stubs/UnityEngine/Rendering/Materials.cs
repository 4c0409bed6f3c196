// Stand-in of Unity's render assets (Material, Shader, MaterialPropertyBlock, Texture, Texture2D, RenderTexture, Sprite, Mesh): holders of what is set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

        public bool isSupported { get { return true; } }

        /// <summary>
        /// Unity returns null for a shader name it cannot find; this stub makes and caches a new
        /// Shader for any name.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name, out Shader s))
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }

        public static void SetGlobalFloat(string name, float value) { s_Globals[name] = value; }
        public static void SetGlobalTexture(string name, Texture value) { s_Globals[name] = value; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Values = new Dictionary<string, object>(source.m_Values);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        T Get<T>(string name, T fallback) { return m_Values.TryGetValue(name, out object v) && v is T t ? t : fallback; }

        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInt(string name, int value) { m_Values[name] = (float)value; }
        public void SetColor(string name, Color value) { m_Values[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetVector(string name, Vector4 value) { m_Values[name] = value; }
        public void SetTexture(string name, Texture value) { m_Values[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { m_Values[name + "_Offset"] = value; }
        /// <summary>
        /// Unity activates the given shader pass for drawing; this stub does nothing and always
        /// returns true.
        /// </summary>
        public bool SetPass(int pass) { return true; }
    }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public void Clear() { m_Values.Clear(); }
        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public void SetColor(string name, Color value) { m_Values[name] = value; }
        public Color GetColor(string name) { return m_Values.TryGetValue(name, out object v) && v is Color c ? c : Color.clear; }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
        public FilterMode filterMode = FilterMode.Bilinear;
        public int anisoLevel = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        public int depth;

        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        /// <summary>
        /// Unity hands out pooled textures that ReleaseTemporary gives back to the pool; this stub
        /// makes a new texture on each call, and ReleaseTemporary does nothing.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) { return new RenderTexture(width, height, depthBuffer); }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        /// <summary>
        /// pixelsPerUnit is ignored in this stub, whereas Unity stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = pivot;
            s.name = texture != null ? texture.name : "";
            return s;
        }
    }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];

        public Color[] colors = new Color[0];
        public Bounds bounds;

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone();
                RecalculateBounds();
            }
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }
    }
}
