/*
 * Plays the assigned clip on each Apply through an AudioSource added in Awake; with no clip, Apply
 * does nothing, and a repeated call restarts playback.
 */
using UnityEngine;

public class SoundDamageDealerModifier : MonoBehaviour, DamageDealerModifier
{
	public AudioClip sound; 

	private AudioSource audioSource;

	public void Awake()
	{
		audioSource = gameObject.AddComponent<AudioSource>();
	}

	public void Apply(GameObject exclusion, string twitchID = "")
	{
		if(sound == null)
		{
			return;
		}

		audioSource.clip = sound;
		audioSource.Play();
    }
}
