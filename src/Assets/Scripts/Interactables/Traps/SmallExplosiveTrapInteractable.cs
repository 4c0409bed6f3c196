/*
 * An explosive that works in two steps. A USE arms it: it shows a damage particle effect, plays a
 * looping sound and removes its highlight and HUD. After that, the first non-player character with
 * CharacterHealth that enters the trigger makes it blow up through Explodable and alerts
 * characters within panicRadius. canExplode stays false from Awake until the moment Act fires.
 */
using Assets.Scripts.Audio;
using Interactables;
using Interactables.Base;
using Interactables.Base.Interactables;
using Interactables.Base.Interactions;
using System.Collections.Generic;
using UnityEngine;

namespace Interactables.Traps
{
	[RequireComponent(typeof(InteractableObject))]
	[RequireComponent(typeof(Explodable))]
	public class SmallExplosiveOnNpcTrapInteractable : TrapBase, InteractionSource
	{
		public float panicRadius;
		public BoxCollider trigger;
		public ParticleSystem damagePs;
		public AudioBank.AudioSample AudioOnActive;

		private bool _activated;
		private Explodable _explodable;

		public void Awake()
		{
			base.Awake();
			if (trigger == null)
			{
				Debug.LogError("No trigger is attached to this Trap " + gameObject.name);
				// On this early return, _explodable is never fetched and the particle object stays
				// as it is.
				return;
			}
			trigger.isTrigger = true;
			_explodable = GetComponent<Explodable>();
			_explodable.canExplode = false;
			damagePs.gameObject.SetActive(false);
		}

		public IEnumerable<Interaction> GetInteractions(CharacterBase user)
		{
			if (_activated || isUsed)
			{
				return new List<Interaction>();
			}
			List<Interaction> result = new List<Interaction> ();
			result.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, ActivateTrap, 7));		
			return result;
		}

		void ActivateTrap(GameObject activator, Interaction interaction)
		{
			if (isUsed)
			{
				return;
			}
			_activated = true;
			damagePs.gameObject.SetActive(true);
			// An unset sample falls back to the Fire sound.
			if (AudioOnActive == AudioBank.AudioSample.None) {
				AudioOnActive = AudioBank.AudioSample.Fire;
			}

			AppController.instance.audio.Play(gameObject, AudioOnActive, false);
			foreach (var h in GetComponentsInChildren<ItemHighlight>())
			{
				h.Disable();
			}
			io.DestroyHud();
		}

		void OnTriggerEnter(Collider other)
		{
			// Before arming nothing happens, and after Act runs, later entries are ignored, so
			// only one explosion occurs.
			if (!_activated || isUsed)
			{
				return;
			}

			CharacterHealth ch = other.gameObject.GetComponent<CharacterHealth>();
			if (ch == null)
			{
				return;
			}
			if (EpisodeController.instance.characters.IsPlayer(other.gameObject))
			{
				return;
			}
			Act(ch);
		}

		void Act(CharacterHealth ch)
		{
			// The flags are set before the explosion so that any trigger event during it returns
			// at the guard. SetUsed records the victim, not the player, as the user.
			_activated = false;
			SetUsed(ch.gameObject, true);
			GetComponent<Renderer>().enabled = false;
			damagePs.gameObject.SetActive(false);

			_explodable.canExplode = true;
			_explodable.ExplodeIfPossible();

			EpisodeController.instance.characters.AlertAllCharactersAroundPoint(transform, panicRadius);
			// The looping activation sound is cut at once and replaced by a one-shot explosion at
			// the trap's position.
			AppController.instance.audio.StopAllObjAudio(gameObject, true, FMOD.Studio.STOP_MODE.IMMEDIATE);
			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Explode, transform.position);
		}
	}
}
