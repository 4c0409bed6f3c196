// Stand-in of UnityEngine's UI-side engine types: Canvas, CanvasGroup, Font, TextGenerator, GUI (plain holders).
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        /// <summary>
        /// This stub does nothing here, unlike Unity, which brings every canvas's layout and
        /// geometry up to date.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public class Font : Object
    {
        public Material material;
    }

    // Line layout of a Text, estimated from the string: explicit breaks plus wrapping at about half an em per character.
    public class TextGenerator
    {
        private readonly UI.Text m_Text;

        public TextGenerator(UI.Text text)
        {
            m_Text = text;
        }

        public int lineCount
        {
            get
            {
                string s = m_Text.text;
                if (string.IsNullOrEmpty(s))
                {
                    return 0;
                }
                float width = m_Text.rectTransform.rect.width;
                int perLine = Mathf.Max(1, (int)(width / (m_Text.fontSize * 0.5f)));
                int lines = 0;
                foreach (string line in s.Split('\n'))
                {
                    lines += Mathf.Max(1, (line.Length + perLine - 1) / perLine);
                }
                return lines;
            }
        }
    }

    public static class GUI
    {
        public static string lastLabel;

        // Immediate-mode GUI draws nothing here; the last label is kept for inspection.
        public static void Label(Rect position, string text)
        {
            lastLabel = text;
        }
    }
}
