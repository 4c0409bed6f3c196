/*
 * Drives a child light's intensity along animationCurve, measuring time from the moment Apply
 * records it.
 */
using UnityEngine;

public class LightDamageDealerModifier : MonoBehaviour, DamageDealerModifier
{
	public float length;
	public AnimationCurve animationCurve;

	private float startTime;
	private Light lightComp;

	public void Apply(GameObject exclusion, string twitchID = "")
	{
		lightComp = GetComponentInChildren<Light>();

		startTime = Time.time;
    }

	public void Update()
	{
		float timeDifference = Time.time - startTime;
		// Elapsed time divided by length: with a length of 2, after 1 second the curve is
		// evaluated at 0.5.
		float percentage = timeDifference / length;

		lightComp.intensity = animationCurve.Evaluate(percentage);
	}
}
