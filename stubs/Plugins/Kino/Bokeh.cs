// Stand-in of Kino's Bokeh depth-of-field image effect: holds its switches.
using UnityEngine;

namespace Kino
{
    public class Bokeh : MonoBehaviour
    {
        public bool activated;

        public void Reset()
        {
            activated = false;
        }
    }
}

namespace Kino.MotionBlur
{
    public class MotionBlurPlaceholder
    {
    }
}
