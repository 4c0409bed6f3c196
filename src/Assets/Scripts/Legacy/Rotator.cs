/*
 * Spins the object each frame by the per-axis speeds in degrees per second, except while the
 * episode's time machine is paused.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
	public float rotationSpeedX;
	public float rotationSpeedY;
	public float rotationSpeedZ;

	public void Update () {

		if (EpisodeController.instance.timeMachine.IsPaused ())
			return;
		
		transform.Rotate(new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ)*Time.deltaTime);
	}
}
