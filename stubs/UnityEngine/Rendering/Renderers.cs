// Stand-in of Unity's renderer components (Renderer, MeshRenderer, SpriteRenderer, LineRenderer, TrailRenderer, MeshFilter, Light, Projector): they hold what is set on them.
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly
    }
}

namespace UnityEngine
{
    public enum LightType
    {
        Spot,
        Directional,
        Point,
        Area
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        bool m_Instanced;
        MaterialPropertyBlock m_Block;

        public bool enabled = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public int sortingOrder;

        /// <summary>
        /// Bounds here are a unit box centred on the object's position, unlike Unity, where they
        /// enclose the rendered geometry in world space.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
        /// <summary>
        /// Visibility here depends only on the renderer being enabled and its object active, unlike
        /// Unity, where it means some camera sees the renderer.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = (Material[])(value ?? new Material[0]).Clone();
                m_Instanced = false;
            }
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new[] { new Material((Shader)null) { name = "Default-Material" } };
                return materials[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    Material[] copies = new Material[m_Materials.Length];
                    for (int i = 0; i < copies.Length; i++)
                    {
                        if (m_Materials[i] != null) copies[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                    }
                    m_Materials = copies;
                    m_Instanced = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) { m_Block = properties; }

    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    public class LineRenderer : Renderer
    {
        // A new line renderer holds two points, as Unity's does.
        Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };

        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                Vector3[] p = new Vector3[value];
                System.Array.Copy(m_Positions, p, System.Math.Min(value, m_Positions.Length));
                m_Positions = p;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            Vector3[] p = (Vector3[])m_Positions.Clone();
            p[index] = position;
            m_Positions = p;
        }

        public Vector3 GetPosition(int index) { return m_Positions[index]; }

    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;

        /// <summary>
        /// Clear does nothing here, unlike Unity, where it removes every point of the trail.
        /// </summary>
        public void Clear()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) sharedMesh = new Mesh();
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public float intensity = 1f;
        public Color color = Color.white;
        public float range = 10f;
    }

    public class Projector : Behaviour
    {
        public Material material;
        public float orthographicSize = 10f;
        public float fieldOfView = 60f;
    }
}
