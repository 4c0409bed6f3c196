/*
 * Holds inspector-tuned size, scale and distance values for the aim arrow; it has no behaviour.
 */
using UnityEngine;

public class AimArrowConfig : MonoBehaviour 
{
    public float PercentToDecreaseScale = 75f;
    public float ArrowSize = 7f;
    public float DistanceToStartSin = 5f;

    public float DistanceClamp = 25f;
}
