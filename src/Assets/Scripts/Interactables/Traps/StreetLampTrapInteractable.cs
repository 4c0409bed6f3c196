/*
 * A street lamp trap. A USE marks it used, removes its highlight and HUD and fires the animator's
 * "IsActive" trigger. AnimationBreakTrigger does the harm. It plays sparks for 5 seconds, deals 5
 * physical damage to each collider with CharacterHealth inside the trigger's box, and plays a
 * one-shot sound.
 */
using System.Collections;
using Assets.Scripts.Audio;
using Interactables.Base.Interactions;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

namespace Interactables.Traps
{
	public class StreetLampTrapInteractable : TrapBase, InteractionSource
	{
		public ParticleSystem damageSparks;
		public BoxCollider trigger;

		private Animator animator;
		private int damage = 5;

		public void Awake ()
		{
			base.Awake ();
			animator = GetComponent<Animator> ();
			if (trigger == null) {
				Debug.LogWarning ("No trigger is attached to this Trap " + gameObject.name);
			}
			trigger.isTrigger = true;
		}

		public System.Collections.Generic.IEnumerable<Interaction> GetInteractions (CharacterBase user)
		{
			// Once used, the lamp offers no interaction again.
			if (isUsed) {
				return new System.Collections.Generic.List<Interaction> ();
			}

			System.Collections.Generic.List<Interaction> result = new System.Collections.Generic.List<Interaction> ();
			result.Add (new GenericInteraction (contextHelpDLString.Value, InteractionType.USE, io, ActivateTrap));
			return result;
		}

		private void ActivateTrap (GameObject activator, Interaction interaction) {
			if (isUsed)
			{
				return;
			}
			SetUsed (activator, true);
			foreach (var h in GetComponentsInChildren<ItemHighlight> ())
			{
				h.Disable ();
			}
			io.DestroyHud ();
			animator.SetTrigger ("IsActive");
		}

		private IEnumerator Delay ()
		{
			// The sparks started in AnimationBreakTrigger are stopped 5 seconds later.
			yield return new WaitForSeconds (5f);
			damageSparks.Stop ();
			StopCoroutine (Delay ());
		}

		private void AnimationBreakTrigger ()
		{
			damageSparks.Play ();
			StartCoroutine (Delay ());
			SetDamage (trigger);
			AppController.instance.audio.PlayOneShot (AudioBank.AudioSample.Bear_Trap, gameObject);
		}

		void SetDamage (BoxCollider areaDamage)
		{
			// The box is centred on the trigger's transform position with half-extents of half its
			// size. It is axis-aligned, because no rotation is passed.
			Collider[] hitColliders = Physics.OverlapBox (areaDamage.transform.position, areaDamage.size * 0.5f);
			foreach (var hitCollider in hitColliders) {
				CharacterHealth ch = hitCollider.gameObject.GetComponent<CharacterHealth> ();
				if (ch == null) {
					continue;
				}
				// Each overlapping collider whose object has CharacterHealth takes the 5 damage.
				ch.ReceiveDamage (damage, DamageType.PHYSICAL);
			}
		}
	}
}
