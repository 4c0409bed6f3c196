using UnityEngine;

public class DemoDCamera : MonoBehaviour {

    public GameObject ancorPref;
    private Camera cam = null;

	// Use this for initialization
	void Start () {
        cam = GetComponent<Camera>();
        cam.transform.LookAt(ancorPref.transform);
    }
	
	// Update is called once per frame
	void Update () {
        // Orbits the anchor around world up at 30 degrees per second, one full turn every 12 s.
        cam.transform.RotateAround(ancorPref.transform.position, Vector3.up, 30 * Time.deltaTime);
    }
}
