/*
 * Trigger volume that marks itself active while the player is inside and asks its
 * StepAudioController to re-pick the step sound.
 */
using UnityEngine;

namespace Assets.Scripts.Audio
{
	public class AudioZoneController : MonoBehaviour
	{
		public StepAudioController StepAudioController;
		public AudioBank.StepType  StepSount;
		public bool IsActivated = false;

		void OnTriggerEnter(Collider other)
		{
			// The IsActivated check skips repeated enters, so each entry or exit triggers only one
			// update.
			if (other.CompareTag("PlayerCharacter") && !IsActivated)
			{
				IsActivated = true;
				StepAudioController.UpdateCurrSound();
			}
		}

		void OnTriggerExit(Collider other)
		{
			if (other.CompareTag("PlayerCharacter") && IsActivated)
			{
				IsActivated = false;
				StepAudioController.UpdateCurrSound();
			}
		}
	}
}
