/*
 * Makes a one-shot balloon trap that lifts the nearest non-player character out of its trigger
 * volume. Trigger events keep a list of the characters inside, and that list stops changing once
 * the trap is used. GetInteractions offers a USE action while the trap is unused and the list is
 * non-empty. The callback marks the trap used and plays sounds chosen by the victim's tags. It
 * then starts GoUp, which raises the balloons while dragging the victim along and deals damage
 * once they reach the top.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Controllers.Game.AchievementController;
using static Assets.Scripts.Controllers.Game.AchievementController.StatsAndAchievements;
using Interactables.Base;
using Interactables.Base.Interactions;
using PigeonCoopToolkit.AllTheTags.Internal;
using System;
using System.Collections;
using System.Collections.Generic;
using Ui;
using UnityEngine;

namespace Interactables.Traps
{
	public class BaloonsTrapInteractable : TrapBase, InteractionSource
	{
		public void Awake()
		{
			base.Awake();
			this.anim = base.GetComponentInChildren<Animator>();
			if (this.trigger == null)
			{
				Debug.LogWarning("No trigger is attached to this Trap " + base.gameObject.name);
			}
			this.trigger.isTrigger = true;
		}

		public IEnumerable<Interaction> GetInteractions(CharacterBase user)
		{
			// The empty-list case also guarantees that FindNearNpc, which reads element 0, is only
			// reached with at least one person tracked.
			if (this.isUsed || this.peopleInTrigger.Count <= 0)
			{
				return new List<Interaction>();
			}
			return new List<Interaction>
			{
				new GenericInteraction(this.contextHelpDLString.Value, InteractionType.USE, this.io, new GenericInteraction.InteractionActivationCallback(this.PushVictimCallback), 0)
			};
		}

		private void PushVictimCallback(GameObject activator, Interaction interaction)
		{
			// Setting isUsed first makes the trigger handlers ignore later enter and exit events,
			// which freezes the list.
			this.SetUsed(activator, true);
			this.io.isUsed = true;
			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Ballon, base.gameObject);
			CharacterHealth characterHealth = this.FindNearNpc();
			ActorAi actorAi = characterHealth.gameObject.GetComponent<ActorAi>();
			actorAi.StopAi();
			if (actorAi.gameObject.HasTag("MALE"))
			{
				AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Male_LongScream, actorAi.transform.position);
			}
			else
			{
				AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Female_LongScream, actorAi.transform.position);
			}
			// The police achievement is only processed when an AchievementController instance
			// exists.
			if (actorAi.gameObject.HasTag("POLICE") && AchievementController.Instance != null)
			{
				AchievementController.Instance.ProcessAchievement(EClientGameState.BallonCop);
			}
			// The target lies 100 units above the balloons' current local position. For example,
			// starting at local y 2 the target is y 102, and at 0.3 per frame the climb takes
			// about 334 frames.
			base.StartCoroutine(this.GoUp(this.baloons, this.baloons.transform.localPosition + new Vector3(0f, 100f, 0f), 0.3f, characterHealth));
		}

		private CharacterHealth FindNearNpc()
		{
			// A linear scan seeded with the first entry. The strict less-than keeps the earliest
			// entry on ties, and the list must not be empty.
			CharacterHealth result = this.peopleInTrigger[0];
			float nearestDistance = Vector3.Distance(this.peopleInTrigger[0].transform.position, base.transform.position);
			for (int i = 0; i < this.peopleInTrigger.Count; i++)
			{
				float distance = Vector3.Distance(this.peopleInTrigger[i].transform.position, base.transform.position);
				if (distance < nearestDistance)
				{
					result = this.peopleInTrigger[i];
					nearestDistance = distance;
				}
			}
			return result;
		}

		private void OnTriggerEnter(Collider other)
		{
			if (this.isUsed)
			{
				return;
			}
			CharacterHealth health = other.gameObject.GetComponent<CharacterHealth>();
			if (health == null)
			{
				return;
			}
			// There is no Contains check, so the same character can be added more than once if
			// several of its colliders enter.
			if (!EpisodeController.instance.characters.IsPlayer(other.gameObject))
			{
				this.peopleInTrigger.Add(health);
			}
		}

		public override void DisarmTrap()
		{
			this.SetUsed(null, true);
			ItemHighlight[] highlights = base.GetComponentsInChildren<ItemHighlight>();
			for (int i = 0; i < highlights.Length; i++)
			{
				highlights[i].Disable();
			}
			if (this.io != null)
			{
				this.io.DestroyHud();
			}
		}

		private void OnTriggerExit(Collider other)
		{
			if (this.isUsed)
			{
				return;
			}
			CharacterHealth health = other.gameObject.GetComponent<CharacterHealth>();
			if (health == null)
			{
				return;
			}
			// Remove drops only one occurrence of a character that was added several times.
			this.peopleInTrigger.Remove(health);
		}

		private IEnumerator GoUp(GameObject moveGO, Vector3 target, float delta, CharacterHealth actor)
		{
			Liftable liftable = actor.GetComponent<Liftable>();
			// A carried victim is force-dropped first so that the carrier releases it before the
			// balloons take over its position.
			if (liftable != null && liftable.lifted)
			{
				liftable.ownerCarrier.ForceDrop();
			}
			actor.animations.BecameLifted();
			// Only the y component is compared. Each frame the balloons move up to 0.3 units, and
			// the victim is pinned 3 units below their world position.
			while (this.baloons.transform.localPosition.y < target.y)
			{
				yield return new WaitForEndOfFrame();
				this.baloons.transform.localPosition = Vector3.MoveTowards(this.baloons.transform.localPosition, target, delta);
				actor.gameObject.transform.position = this.baloons.transform.position - new Vector3(0f, 3f, 0f);
			}
			// The damage is applied once, after the balloons reach the target height.
			actor.ReceiveDamage(200f, DamageType.PHYSICAL, false, string.Empty);
			yield break;
		}

		public BoxCollider trigger;

		private int damage = 200;

		private Animator anim;

		public GameObject baloons;

		private List<CharacterHealth> peopleInTrigger = new List<CharacterHealth>();
	}
}
