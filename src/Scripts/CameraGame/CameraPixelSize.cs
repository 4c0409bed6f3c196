/*
 * Sets the orthographic size every frame, also in the editor, so that one world unit covers zoom
 * screen pixels.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraPixelSize : MonoBehaviour {

	public float zoom = 2.0f;

	private Camera cam = null;

	public void Start() {

		cam = GetComponent<Camera>();
	}

	void Update()
    {
        cam.orthographicSize = Screen.height / 2.0f / zoom;
	}
}
