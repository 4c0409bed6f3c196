/*
 * A singing spot that only a player-tagged character can start. It locks game input and the
 * actor's actions and replays the dance animation every frame. It says one songText line each
 * second, then unlocks control, reports the SingSong achievement and destroys itself. If the actor
 * dies or falls unconscious first, Reset stops the song and frees the spot for another use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Assets.Scripts.Controllers.Game.AchievementController;
using static Assets.Scripts.Controllers.Game.AchievementController.StatsAndAchievements;
using Interactables.Base.Interactions;
using PigeonCoopToolkit.AllTheTags.Internal;
using Ui;
using UnityEngine;

namespace Interactables.Traps
{
	public class SingPlaceTrap : TrapBase, InteractionSource {
		public List<string> songText = new List<string> ();

		private PlayerCharacter actor;
		private bool startDance;
		/// <summary>
		/// Index of the next line to say. DelayedAction advances it after each tick, so it runs 0
		/// to Count-1 while lines are spoken.
		/// </summary>
		private int _songIndex;

		private IEnumerator delayedAction;

		public IEnumerable<Interaction> GetInteractions (CharacterBase user)
		{
			if (isUsed) {
				return new List<Interaction> ();
			}

			List<Interaction> result = new List<Interaction> ();
			result.Add (new GenericInteraction (contextHelpDLString.Value, InteractionType.USE, io, StartToSing));
			return result;
		}

		void StartToSing (GameObject activator, Interaction interactio)
		{
			if (activator != null && activator.HasTag ("PLAYER")) {
				actor = activator.GetComponent<PlayerCharacter> ();
				PrepareToUse (activator);
				delayedAction = DelayedAction (songText.Count, CompleteTrap, SayNextPhrase);
				StartCoroutine (delayedAction);
			}
		}

		void PrepareToUse (GameObject activator)
		{
			SetUsed (activator, true);
			AppController.instance.input.SetGameInputEnabled (false);
			actor.actions.SetActionsEnabled (false);
			startDance = true;
		}

		public void Update ()
		{
			if (startDance) {
				if (actor.health.IsDead () || actor.health.IsUnconcious ()) {
					Reset ();
					return;
				}
				// Called every frame while the song runs, not once.
				actor.animations.StartAction (CharacterAnimations.ActionAnimationId.DANCE);
			}
		}

		void SayNextPhrase ()
		{
			actor.hud.Say (LocalizationStrings.Get (songText [_songIndex], LocalizationStrings.Category_FSM));
		}

		void Reset ()
		{
			// Clearing isUsed makes GetInteractions offer the spot again. The stored coroutine is
			// stopped so no further lines or CompleteTrap follow.
			isUsed = false;
			Debug.Log ("Reset");
			if (delayedAction != null) {
				StopCoroutine (delayedAction);
			}
			_songIndex = 0;
			startDance = false;
			AppController.instance.input.SetGameInputEnabled (true);
			actor.actions.SetActionsEnabled (true);
		}

		void CompleteTrap ()
		{
			startDance = false;
			AppController.instance.input.SetGameInputEnabled (true);
			actor.actions.SetActionsEnabled (true);
			if (AchievementController.Instance != null) {
				AchievementController.Instance.ProcessAchievement(EClientGameState.SingSong);
			}
			Destroy (gameObject);
		}

		IEnumerator DelayedAction (int delay, Action act, Action tickAct = null)
		{
			for (int i = 0; i < delay; i++) {
				if (tickAct != null) {
					tickAct ();
				}
				// The index goes up after the tick, so SayNextPhrase reads the line for the
				// current step.
				_songIndex++;
				yield return new WaitForSeconds (1f);
			}
			if (act != null) {
				act ();
			}
		}
	}
}
