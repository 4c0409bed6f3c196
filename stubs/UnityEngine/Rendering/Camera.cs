// Stand-in of UnityEngine.Camera (with a real simple projection from its transform), plus the inert GL, Graphics and Gizmos calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4
    }

    public class Camera : Behaviour
    {
        float m_Aspect = -1f;

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public RenderTexture targetTexture;
        public DepthTextureMode depthTextureMode;
        public Shader replacementShader;
        public string replacementTag;

        /// <summary>
        /// Unity returns null when no enabled camera is tagged MainCamera; this stub falls back to
        /// the first active camera in the order the cameras were made.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in allCameras)
                {
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        // Every camera made, in the order made (a scan of the whole scene at each Camera.main is too slow for the actors' frames).
        static readonly List<Camera> s_Cameras = new List<Camera>();

        public Camera()
        {
            s_Cameras.Add(this);
        }

        public static Camera[] allCameras
        {
            get
            {
                s_Cameras.RemoveAll(c => c.m_Destroyed);
                return s_Cameras.FindAll(c => c.isActiveAndEnabled).ToArray();
            }
        }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
            set { m_Aspect = value; }
        }

        float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeightAt(p.z);
            if (h == 0f) return new Vector3(0.5f, 0.5f, p.z);
            return new Vector3(p.x / (h * aspect) * 0.5f + 0.5f, p.y / h * 0.5f + 0.5f, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeightAt(position.z);
            Vector3 p = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * p;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Math.Max(1, pixelWidth), position.y / Math.Max(1, pixelHeight), position.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : near - transform.position;
            return new Ray(near, dir);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

        /// <summary>
        /// Unity renders the camera's view into its target here; this stub draws nothing.
        /// </summary>
        public void Render()
        {
        }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
            replacementShader = shader;
            this.replacementTag = replacementTag;
        }

        public void ResetReplacementShader()
        {
            replacementShader = null;
            replacementTag = null;
        }
    }

    public static class GL
    {
        public const int TRIANGLES = 4;
        public const int TRIANGLE_STRIP = 5;
        public const int QUADS = 7;
        public const int LINES = 1;

        /// <summary>
        /// All GL calls here are empty and draw nothing, unlike Unity's immediate-mode drawing.
        /// </summary>
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
        public static void MultiTexCoord(int unit, Vector3 v) { }
        public static void MultiTexCoord2(int unit, float x, float y) { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Unity copies the source into dest, through the material when one is given; these
        /// overloads only set RenderTexture.active to dest and leave its contents untouched.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { RenderTexture.active = dest; }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { RenderTexture.active = dest; }
        public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets) { RenderTexture.active = dest; }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
    }
}
