// Stand-in of UnityEngine.UI graphics: Graphic, Text, Image, Mask, Shadow, LayoutElement, CanvasScaler (value holders, no rendering).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        /// <summary>
        /// A plain field that stays null until set, unlike Unity's property, which falls back to
        /// the default UI material.
        /// </summary>
        public Material material;
        public bool raycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        // UI objects always carry a RectTransform; one is put in place if the object was built without it.
        public RectTransform rectTransform
        {
            get
            {
                RectTransform rt = transform as RectTransform;
                return rt != null ? rt : gameObject.AddComponent<RectTransform>();
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public Font font;
        public int fontSize = 14;

        [System.NonSerialized]
        private TextGenerator m_Generator;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public TextGenerator cachedTextGenerator
        {
            get { return m_Generator ?? (m_Generator = new TextGenerator(this)); }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;

        private Sprite m_OverrideSprite;

        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set { m_OverrideSprite = value; }
        }

        [SerializeField]
        private float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // Stand-in sprites carry no pixel size, so the rectangle keeps its size.
        public void SetNativeSize()
        {
        }
    }

    public class Mask : UIBehaviour
    {
    }

    public class Shadow : UIBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }

    public class LayoutElement : UIBehaviour
    {
        public float minHeight = -1f;
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public float matchWidthOrHeight;
    }
}
