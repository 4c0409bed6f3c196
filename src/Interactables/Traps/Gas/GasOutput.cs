/*
 * Releases a gas effect over the characters in an ActiveZone. AffectBy shuffles the living actors
 * inside and starts the particles. After emissionDelay, for emissionLength seconds, one queued
 * actor at a time gets the effect's damage and optional behaviour, with 0–2 second gaps. Actors
 * entering meanwhile are queued once. At the end the particles stop and both lists are cleared.
 */
using Assets.Scripts.Utils;
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;

namespace Interactables.Traps.Gas
{
	public class GasOutput : MonoBehaviour
	{
		public ActiveZone activeZone;
		public ParticleSystem emissionPs;
		public ParticleSystem areaEffectPs;

		List<Actor> _affectedCharacters = new List<Actor>();

		List<Actor> _charactersInside = new List<Actor>();

		bool _working;

		public bool working
		{
			get
			{
				return this._working;
			}
		}
		
		public void Awake()
		{
			this.activeZone.Subscribe(new ActiveZone.OnEntered(this.OnCharacterEntered));

			this.StopVisualEffect();
		}

		void OnCharacterEntered(GameObject go)
		{
			// Arrivals count only after the emission delay; before that, only actors inside at
			// AffectBy are hit.
			if (!this.working) return;

			var actor = EpisodeControllerCharacters.GetActor(go);

			// _affectedCharacters keeps every queued actor, even after they are popped, so each
			// actor is hit at most once per release.
			if (_affectedCharacters.Contains(actor)) return;

			_affectedCharacters.Add(EpisodeControllerCharacters.GetActor(go));
			_charactersInside.Add(EpisodeControllerCharacters.GetActor(go));
		}

		public void AffectBy(GasEffect effect)
		{
			// Ignored once emission is under way.
			if (this._working) return;

			// Random ordering shuffles the queue, so victims are picked in random order.
			this._charactersInside = this.activeZone.GetAllObjectsInside()
				.Select(go => EpisodeControllerCharacters.GetActor(go))
				.Where(a => a.health.IsDead() == false)
				.OrderBy(h => Random.value)
				.ToList();

			this._affectedCharacters = new List<Actor>(this._charactersInside);

			this.StartCoroutine(AffectCor(effect));
		}

		IEnumerator AffectCor(GasEffect effect)
		{
			this.StartVisualEffect(effect);

			yield return new WaitForSeconds(effect.emissionDelay);

			this._working = true;

			var endTime = effect.emissionLength + Time.time;

			while(Time.time < endTime)
			{
				// One victim per tick; with the queue empty the loop just waits out the time.
				if(_charactersInside.Count > 0)
				{
					var unluckyOne = _charactersInside.First();

					this._charactersInside.RemoveAt(0);

					Messenger.episode.Publish(new ActorAffectedByGasEffectMessage(unluckyOne, effect));

					if (effect.fsm != null)
					{
						// The new behaviour is set before the damage is applied.
						unluckyOne.ai.SetNewBehavior(effect.fsm, true);
					}
					unluckyOne.health.ReceiveDamage(effect.lethalDamage, DamageType.PHYSICAL, false, string.Empty);
					unluckyOne.health.ReceiveNonLethalDamage(effect.nonLethalDamage, string.Empty);
				}

				yield return new WaitForSeconds(Random.Range(0f, 2f));
			}

			this._working = false;

			this.StopVisualEffect();

			// Cleared here; the next AffectBy builds fresh lists.
			this._affectedCharacters = null;
			this._charactersInside = null;
		}

		void StopVisualEffect()
		{
			var emissionEnabler = this.emissionPs.emission;
			var aoeEmissionEnabler = this.areaEffectPs.emission;

			emissionEnabler.enabled = false;
			aoeEmissionEnabler.enabled = false;
		}

		void StartVisualEffect(GasEffect effect)
		{
			var emissionMain = this.emissionPs.main;
			var emissionEnabler = this.emissionPs.emission;
			var aoeEmissionEnabler = this.areaEffectPs.emission;
			var aoeMain = this.areaEffectPs.main;

			emissionMain.startColor = effect.color;

			emissionEnabler.enabled = true;
			aoeEmissionEnabler.enabled = true;

			aoeMain.startColor = effect.color;
		}
	}
}
