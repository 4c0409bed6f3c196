/*
 * Turns a trigger volume into a one-shot trap that can be used on a non-player character standing
 * inside it. Trigger enter and exit events keep victumList and the current victum up to date.
 * While that list is non-empty and the trap is unused, GetInteractions offers a single USE action.
 * PushVictimCallback then picks the victim, either burning it and pinning it to the anchor or
 * annihilating it if it is already dead. Finally it marks the trap used, winds down the particles
 * and publishes UseTrapMessage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ui;

namespace Interactables.Traps
{
	public class BBQTrapInteractable : TrapBase, Interactables.Base.Interactions.InteractionSource
	{
		public void Awake()
		{
			base.Awake();
			if (this.trigger == null)
			{
				Debug.LogWarning("No trigger is attached to this Trap " + base.gameObject.name);
			}
			// Trigger mode is forced here so that OnTriggerEnter and OnTriggerExit fire instead of
			// physical collisions.
			this.trigger.isTrigger = true;
			this.sensor = base.GetComponent<PlayerChacracterSensor>();
			this.impactCaster = base.GetComponent<DrawerImpactCaster>();
		}

		public IEnumerable<Interactables.Base.Interactions.Interaction> GetInteractions(CharacterBase user)
		{
			// Returning an empty list hides the prompt, so the action only appears while someone
			// is tracked and the trap has not been used.
			if (this.victumList.Count == 0 || this.isUsed)
			{
				return new List<Interactables.Base.Interactions.Interaction>();
			}
			return new List<Interactables.Base.Interactions.Interaction>
			{
				new Interactables.Base.Interactions.GenericInteraction(this.contextHelpDLString.Value, Interactables.Base.Interactions.InteractionType.USE, this.io, new Interactables.Base.Interactions.GenericInteraction.InteractionActivationCallback(this.PushVictimCallback), 0)
			};
		}

		private void PushVictimCallback(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
		{
			// The first lifted victim in list order wins and ends the loop; otherwise each active
			// interactable overwrites victum, so the last one wins. For example, [A active, B
			// lifted, C active] picks B. If nothing qualifies, victum keeps the value set by the
			// trigger handlers.
			foreach (CharacterHealth characterHealth in this.victumList)
			{
				if (characterHealth != null && characterHealth.gameObject != null)
				{
					Interactables.Base.InteractableObject interactable = characterHealth.gameObject.GetComponent<Interactables.Base.InteractableObject>();
					Liftable liftable = characterHealth.GetComponent<Liftable>();
					if (liftable != null && liftable.lifted)
					{
						this.victum = characterHealth;
						break;
					}
					if (interactable != null && interactable.isActive)
					{
						this.victum = characterHealth;
					}
				}
			}
			if (this.victum != null)
			{
				this.io.DestroyHud();
				ItemHighlight[] highlights = base.GetComponentsInChildren<ItemHighlight>();
				for (int i = 0; i < highlights.Length; i++)
				{
					highlights[i].Disable();
				}
				// A living victim takes damage and is moved to the anchor; a dead one is
				// annihilated in place instead.
				if (!this.victum.IsDead())
				{
					this.Act(this.victum);
				}
				else
				{
					this.victum.health.Anihilate(false);
				}
				this.SetUsed(activator, true);
				base.StartCoroutine(this.ParticlesOff());
				Messenger.episode.Publish<UseTrapMessage>(new UseTrapMessage(this));
			}
			// Impacts are switched off even when no victim was found.
			this.impactCaster.CanImpact = false;
		}

		private IEnumerator ParticlesOff()
		{
			// The smoke stops one second after activation and the charcoal stops one second after
			// that.
			yield return new WaitForSeconds(1f);
			this.smokePs.Stop();
			yield return new WaitForSeconds(1f);
			this.charcoalPs.Stop();
			yield break;
		}

		private void OnTriggerEnter(Collider other)
		{
			CharacterHealth health = other.gameObject.GetComponent<CharacterHealth>();
			if (health == null)
			{
				return;
			}
			// Players and characters already in the list are skipped; the newest entrant becomes
			// the current victim.
			if (!this.victumList.Contains(health) && !EpisodeController.instance.characters.IsPlayer(other.gameObject))
			{
				this.victumList.Add(health);
				this.victum = health;
			}
		}

		private void OnTriggerExit(Collider other)
		{
			CharacterHealth health = other.gameObject.GetComponent<CharacterHealth>();
			if (health == null || this.victumList.Count <= 0)
			{
				return;
			}
			// After a removal the first remaining entry becomes the victim; if the list empties,
			// victum is left as it was.
			if (this.victumList.Remove(health) && this.victumList.Count > 0)
			{
				this.victum = this.victumList[0];
			}
		}

		private void Act(CharacterHealth ch)
		{
			// The 1000 fire damage is applied before the move and the AI stop. The victim must
			// carry an ActorAi component.
			ch.ReceiveDamage(this.damage, DamageType.FIRE, false, string.Empty);
			ch.gameObject.transform.position = this.anchor.position;
			ch.GetComponent<ActorAi>().StopAi();
		}

		public override void DisarmTrap()
		{
			this.SetUsed(null, true);
			ItemHighlight[] highlights = base.GetComponentsInChildren<ItemHighlight>();
			for (int i = 0; i < highlights.Length; i++)
			{
				highlights[i].Disable();
			}
			this.io.DestroyHud();
		}

		public BoxCollider trigger;

		/// <summary>
		/// Fire damage dealt to a living victim by Act.
		/// </summary>
		private int damage = 1000;

		private bool pushVictim;

		private CharacterHealth victum;

		private PlayerChacracterSensor sensor;

		private DynamicLocalizedString trapContextHelpDLString;

		public Transform anchor;

		public ParticleSystem smokePs;

		public ParticleSystem charcoalPs;

		private List<CharacterHealth> victumList = new List<CharacterHealth>();

		private DrawerImpactCaster impactCaster;
	}
}
