// Stand-in of the Volumetric Lights asset: the camera's renderer component, switched on and off by the game.
using UnityEngine;

public class VolumetricLightRenderer : MonoBehaviour
{
}
