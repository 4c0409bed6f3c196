// Stand-in of the FastDecals asset: its renderer component (the game finds it; decals are not drawn).
using UnityEngine;

public class FastDecalsRenderer : MonoBehaviour
{
}

namespace FastDecals
{
    public class FastDecalsPlaceholder
    {
    }
}
