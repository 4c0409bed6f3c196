// Stand-in of TMPro and UnityEngine.UI.Extensions: the one type the game names (TextPic) and a marker so the TMPro namespace exists.
using UnityEngine.Events;

namespace TMPro
{
    public sealed class TMProNamespaceMarker { }
}

namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text
    {
        [System.Serializable]
        public class HrefClickEvent : UnityEvent<string>
        {
        }

        public HrefClickEvent onHrefClick = new HrefClickEvent();
    }
}
