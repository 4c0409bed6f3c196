// Stand-in of Kino's Ramp image effect (a colour gradient over the camera image): holds its settings.
using UnityEngine;

namespace Kino
{
    public class Ramp : MonoBehaviour
    {
        public enum BlendMode { Normal, Additive, Overlay }

        public Color color1 = Color.blue;
        public Color color2 = Color.red;
        public float angle = 90;
        public float opacity = 1;
        public BlendMode blendMode = BlendMode.Overlay;
        public Shader _shader;
    }
}
