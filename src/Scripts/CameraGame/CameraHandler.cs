/*
 * Switches off its camera and runs Init on each CameraMotor attached to the same object, but only
 * when Init is called.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraHandler : MonoBehaviour {

	Camera camera;
    public int priority;

    public void Init()
    {
        camera = GetComponent<Camera>();
        camera.enabled = false;

        var motor = GetComponents<CameraMotor>();
        foreach (var item in motor)
        {
            item.Init();
        }
    }

}
