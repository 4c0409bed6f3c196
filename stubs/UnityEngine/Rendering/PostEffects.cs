// Stand-in of the post-processing stack (UnityEngine.PostProcessing) and Standard Assets image effects: components holding their settings.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ImageEffectOpaque : Attribute
    {
    }
}

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public abstract class PostProcessingModel
    {
        public bool enabled;
    }

    [Serializable]
    public class ChromaticAberrationModel : PostProcessingModel
    {
        [Serializable]
        public struct Settings
        {
            public float intensity;

            public static Settings defaultSettings { get { return new Settings { intensity = 0.1f }; } }
        }

        public Settings settings = Settings.defaultSettings;
    }

    [Serializable]
    public class ColorGradingModel : PostProcessingModel
    {
        [Serializable]
        public struct Settings
        {
            public float ph2Gamma;

            public static Settings defaultSettings { get { return new Settings { ph2Gamma = 1f }; } }
        }

        public Settings settings = Settings.defaultSettings;
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
        public ColorGradingModel colorGrading = new ColorGradingModel();
    }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        PostProcessingProfile m_Profile;

        /// <summary>
        /// Unlike the post-processing stack, where profile is a plain field left null until
        /// assigned, this getter creates a profile on first read.
        /// </summary>
        public PostProcessingProfile profile
        {
            get
            {
                if (m_Profile == null) m_Profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
                return m_Profile;
            }
            set { m_Profile = value; }
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    using UnityEngine;

    [RequireComponent(typeof(Camera))]
    public class ImageEffectBase : MonoBehaviour
    {
        Material m_Material;

        public Shader shader;

        protected virtual void Start()
        {
            if (shader == null || !shader.isSupported) enabled = false;
        }

        protected Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material(shader) { hideFlags = HideFlags.HideAndDontSave };
                return m_Material;
            }
        }

        protected virtual void OnDisable()
        {
            if (m_Material != null) DestroyImmediate(m_Material);
        }
    }
}

namespace UnityStandardAssets.CinematicEffects
{
    using UnityEngine;

    /// <summary>
    /// Empty here; the library component holds lens settings and processes the camera image.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class LensAberrations : MonoBehaviour
    {
    }
}
