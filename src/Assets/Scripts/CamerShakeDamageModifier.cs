/*
 * Shakes the episode's current camera by cameraShake whenever the damage dealer on this object
 * fires.
 */
using UnityEngine;

public class CameraShakeDamageDealerModifier: MonoBehaviour, DamageDealerModifier
{

    public float cameraShake=0.2f;

	public void Apply(GameObject exclusion, string twitchID="") {
		EpisodeController.instance.cameras.currentCamera.Shake(cameraShake);
	}
}
