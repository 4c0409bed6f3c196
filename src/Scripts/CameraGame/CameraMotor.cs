/*
 * Base for camera behaviours; CameraHandler.Init calls Init on any of these that share its object.
 */
using UnityEngine;

public abstract class CameraMotor : MonoBehaviour
{
    public abstract void Init();
}
