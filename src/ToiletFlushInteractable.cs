/*
 * Offers a USE interaction that plays a flush sound at this object and marks the trap used.
 * Further uses are ignored until a coroutine clears isUsed three seconds later.
 */
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Traps;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;
using UnityEngine.Events;

namespace Interactables.Other{
	public class ToiletFlushInteractable : TrapBase, InteractionSource{
		public new void Awake() {
			base.Awake();
		}

		public IEnumerable<Interaction> GetInteractions(CharacterBase user) {
			List<Interaction> interactions = new List<Interaction>();
			interactions.Add(new GenericInteraction(
				contextHelpDLString.Value,
				Interactables.Base.Interactions.InteractionType.USE,
				io,
				PlaySound
			));
			return interactions;
		}

		void PlaySound(GameObject activator, Interactables.Base.Interactions.Interaction interaction) {
			// A flush already in its cooldown makes this call do nothing.
			if (isUsed) {
				return;
			}

			SetUsed(activator, true);
			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Toilet_Flush, gameObject);

			StartCoroutine(ResetTrap());
		}

		IEnumerator ResetTrap() {
			// Three seconds is the wait before another flush can play.
			yield return new WaitForSeconds(3f);
			isUsed = false;
		}

		
	}
}
