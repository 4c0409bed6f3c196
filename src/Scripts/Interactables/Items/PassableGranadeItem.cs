/*
 * Hands a lit grenade to a nearby living character and detonates it after a delay. The inventory
 * interaction targets the living actor within 2 units that is nearest the player. Use drops the
 * item, makes the target pick it up and then arms it through FireCallback. Arming subscribes to
 * explosion messages, shows the fire, locks pick-up and starts a countdown. StunExplode then
 * spawns the damage dealer, unsubscribes and destroys the grenade.
 */
using System.Linq;
using UnityEngine;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using System.Collections;
using Assets.Scripts.Audio;
using Assets.Scripts.TwitchControllers;

namespace Interactables.Items {
	public class PassableGranadeItem : Item {

		public delegate void OnExploded();
		/// <summary>
		/// Range for the random extra countdown that starts when an explosion message names this
		/// object; the first countdown uses only the minimum.
		/// </summary>
		public float explosionDelayMin = 5f;
		public float explosionDelayMax = 5f;
		public GameObject damageDealerPrefab;
		public ParticleSystem firePs;
		public OnExploded onExploded = null;
		/// <summary>
		/// Kept so StunExplode can end the explosion subscription made in FireCallback.
		/// </summary>
		private TinyMessenger.TinyMessageSubscriptionToken _onExplodeSubscriptionToken;
		private Actor targetActor;

		public override void Awake()
		{
			base.Awake();
			if (firePs != null) {
				// Fire particles stay hidden until the grenade is armed.
				firePs.gameObject.SetActive(false);
			}

		}

		protected override Interactables.Base.Interactions.Interaction GetInventoryUseInteraction()
		{
			targetActor = GetTarget();
			if (targetActor == null) {
				return null;
			}
			Interactables.Base.Interactions.Interaction newInteraction = new TargetedInteraction<Actor>(useContextHelpDLString.Value,
				InteractionType.USE_ITEM, targetActor != null ? targetActor.GetComponent<Interactables.Base.InteractableObject>() : null, Use, 0, targetActor);
			return newInteraction;
		}

		private void Use(GameObject activator, Interactables.Base.Interactions.Interaction interaction, Actor target)
		{
			DropCallback(activator, interaction);
			// Asks this item for its pick-up interaction as seen by the target's character, then
			// runs it for the target so the grenade ends up in the target's hands.
			Interactables.Base.Interactions.Interaction pickUpInteraction = GetInteractions(target.GetComponent<CharacterBase>()).FirstOrDefault(i => i.GetInteractionType() == InteractionType.PICK_UP);
			if (pickUpInteraction != null) {
				pickUpInteraction.ActivateInteraction(target.gameObject);
			}

			// Arming happens after the handover, with the target passed as the activator.
			FireCallback(target.gameObject);
		}

		private IEnumerator ActivateGranade()
		{
			yield return new WaitForSeconds(5f);
			Debug.Log("Explode inside npc");
		}


		protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
		{
			return null;
		}

		protected override Interactables.Base.Interactions.Interaction GetInventoryUseAim()
		{
			return null;
		}

		private Actor GetTarget()
		{
			var pc = EpisodeController.instance.characters.GetPlayerCharacter(0);
			var targets = EpisodeController.instance.interactables.GetAllInteractableActorsInRange(transform.position, 2f).Where(a => !a.health.IsDead()).OrderBy(ino => Vector3.Distance(pc.transform.position, ino.transform.position));
			return targets.FirstOrDefault();
		}

		protected virtual void OnExplode(ObjectExplodedMessage objectExplodedMessage)
		{
			// The message goes out to the whole episode, so only explosions of this very object
			// start a countdown.
			if (objectExplodedMessage.explodable.gameObject != gameObject) {
				return;
			}
			if (firePs != null) {
				firePs.gameObject.SetActive(true);
			}
			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Bang);
			// Starts a second countdown alongside the first; with both defaults at 5, the random
			// delay is always 5 seconds. Whichever countdown ends first destroys the object, which
			// also stops the other coroutine.
			StartCoroutine(ExplodeAfter(Random.Range(explosionDelayMin, explosionDelayMax)));
		}

		protected virtual void FireCallback(GameObject activator)
		{
			
			_onExplodeSubscriptionToken = Messenger.episode.Subscribe<ObjectExplodedMessage>(OnExplode);
			if (firePs != null) {
				firePs.gameObject.SetActive(true);
			}
			// Once armed, the grenade cannot be picked up again.
			MakePickable(false);
			StartCoroutine(ExplodeAfter(explosionDelayMin));
		}
		
		private IEnumerator ExplodeAfter(float explosionDelay)
		{
			yield return new WaitForSeconds(explosionDelay);
			StunExplode();

		}

		protected virtual void StunExplode()
		{
			if (damageDealerPrefab != null) {
				var go = Instantiate(damageDealerPrefab, transform.position, Quaternion.identity) as GameObject;
				if (go != null) {
					var dd = go.GetComponent(typeof(DamageDealerBase)) as DamageDealerBase;
					if (dd != null) {
						// Damage is credited to the item's Twitch user ID, or to an empty string
						// when there is no Item component.
						var twitchUserID = !this.GetComponent<Item>() ? string.Empty:GetComponent<Item>().TwitchUserID;
						dd.DealDamage(twitchUserID);
					}						
				}
			}
			Messenger.episode.Unsubscribe<ObjectExplodedMessage>(_onExplodeSubscriptionToken);
			Destroy(gameObject);
		}
	}
}
