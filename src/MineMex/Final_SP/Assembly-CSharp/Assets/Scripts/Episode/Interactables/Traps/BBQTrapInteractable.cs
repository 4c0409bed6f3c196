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
			this.trigger.isTrigger = true;
			this.sensor = base.GetComponent<PlayerChacracterSensor>();
			this.impactCaster = base.GetComponent<DrawerImpactCaster>();
		}

		public IEnumerable<Interactables.Base.Interactions.Interaction> GetInteractions(CharacterBase user)
		{
			if (this.victumList.Count == 0 || this.isUsed)
			{
				List<Interactables.Base.Interactions.Interaction> result = new List<Interactables.Base.Interactions.Interaction>();
				return result;
			}
			return new List<Interactables.Base.Interactions.Interaction>
			{
				new Interactables.Base.Interactions.GenericInteraction(this.contextHelpDLString.Value, Interactables.Base.Interactions.InteractionType.USE, this.io, new Interactables.Base.Interactions.GenericInteraction.InteractionActivationCallback(this.PushVictimCallback), 0)
			};
		}

		private void PushVictimCallback(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
		{
			foreach (CharacterHealth characterHealth in this.victumList)
			{
				if (characterHealth != null && characterHealth.gameObject != null)
				{
					Interactables.Base.InteractableObject component = characterHealth.gameObject.GetComponent<Interactables.Base.InteractableObject>();
					Liftable component2 = characterHealth.GetComponent<Liftable>();
					if (component2 != null && component2.lifted)
					{
						this.victum = characterHealth;
						break;
					}
					if (component != null && component.isActive)
					{
						this.victum = characterHealth;
					}
				}
			}
			if (this.victum != null)
			{
				this.io.DestroyHud();
				ItemHighlight[] componentsInChildren = base.GetComponentsInChildren<ItemHighlight>();
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					componentsInChildren[i].Disable();
				}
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
			this.impactCaster.CanImpact = false;
		}

		private IEnumerator ParticlesOff()
		{
			yield return new WaitForSeconds(1f);
			this.smokePs.Stop();
			yield return new WaitForSeconds(1f);
			this.charcoalPs.Stop();
			yield break;
		}

		private void OnTriggerEnter(Collider other)
		{
			CharacterHealth component = other.gameObject.GetComponent<CharacterHealth>();
			if (component == null)
			{
				return;
			}
			if (!this.victumList.Contains(component) && !EpisodeController.instance.characters.IsPlayer(other.gameObject))
			{
				this.victumList.Add(component);
				this.victum = component;
			}
		}

		private void OnTriggerExit(Collider other)
		{
			CharacterHealth component = other.gameObject.GetComponent<CharacterHealth>();
			if (component == null || this.victumList.Count <= 0)
			{
				return;
			}
			if (this.victumList.Remove(component) && this.victumList.Count > 0)
			{
				this.victum = this.victumList[0];
			}
		}

		private void Act(CharacterHealth ch)
		{
			ch.ReceiveDamage(this.damage, DamageType.FIRE, false, string.Empty);
			ch.gameObject.transform.position = this.anchor.position;
			ch.GetComponent<ActorAi>().StopAi();
		}

		public override void DisarmTrap()
		{
			this.SetUsed(null, true);
			ItemHighlight[] componentsInChildren = base.GetComponentsInChildren<ItemHighlight>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].Disable();
			}
			this.io.DestroyHud();
		}

		public BoxCollider trigger;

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
