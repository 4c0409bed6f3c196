using UnityEngine.UI;

namespace Assets.Scripts.Misc.VertexOutlineEffects
{
    // A UI outline drawn as shadow copies around a circle: a Shadow whose effectColor GameTween fades.
    public class CircleOutline : Shadow
    {
    }
}
