/*
 * Shows a poster image to the player who uses it and holds back that player's other actions until
 * input closes it. LookCallback opens the poster. If an eventPrefab is set and the trap is unused,
 * it also adds an extra interaction that starts that event once. Half a second after opening,
 * _entryAvailable goes false, which lets Update accept closing input. After Hide, the poster
 * interaction is offered again following a further half second. While an owner is set, Update
 * fetches that owner's Rewired player every frame.
 */
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Traps;
using Ui;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;
using UnityEngine.Events;
using Rewired;

namespace Interactables.Other{
	public class PosterInteractable : TrapBase, InteractionSource{
		public List<UnityEvent> ShowEvent = new List<UnityEvent>();
		public Sprite imageToShow;
		public string captionText;
		public string useText;

		public GameObject eventPrefab;
		public CharacterBase targetEmotionCharacter;
		private bool _exitAvailable = true;
		private bool _entryAvailable = true;

		private PlayerCharacter _currentOwner;
		private Rewired.Player player;

		DynamicLocalizedString contextHelpDLString;
		DynamicLocalizedString useDLString;
		DynamicLocalizedString showTargetDLString;
		DynamicLocalizedString captionDLString;
		private string showTargetLabel = "ShowTarget";


		public new void Awake() {
			base.Awake();
			contextHelpDLString = new DynamicLocalizedString(contextHelp, LocalizationStrings.Category_Interactable);
			useDLString = new DynamicLocalizedString(useText, LocalizationStrings.Category_Interactable);
			showTargetDLString = new DynamicLocalizedString(showTargetLabel, LocalizationStrings.Category_Interactable);
			captionDLString = new DynamicLocalizedString(captionText, LocalizationStrings.Category_Interactable);
		}

		/// <summary>
		/// Set once the poster has been opened; GetView reports it, and no code here clears it.
		/// </summary>
		private bool _viewed = false;

		public bool GetView() {
			return _viewed;
		}

		public IEnumerable<Interaction> GetInteractions(CharacterBase user) {
			// No interaction is offered while a poster is open or during the half second after it
			// closes.
			if (_entryAvailable) {
				List<Interaction> interactions = new List<Interaction>();
				interactions.Add(new GenericInteraction(
					contextHelpDLString.Value,
					Interactables.Base.Interactions.InteractionType.USE,
					io, LookCallback, 6
				));
				return interactions;
			} else {
				return new List<Interaction>();
			}
		}

		private void ShowTargetCallback(GameObject activator, Interactables.Base.Interactions.Interaction interaction) {
			targetEmotionCharacter.hud.ShowTargetEmotion();
			Hide();
		}

		void CallCallback(GameObject activator, Interactables.Base.Interactions.Interaction interaction) {
			_currentOwner.animations.ShowOneShotCall();
			// Marking the trap used stops the call option from being offered on later views.
			SetUsed(activator,true);
			EpisodeController.instance.events.StartEvent(eventPrefab);
			Hide();
		}

		private bool _isShow = false;
		void LookCallback(GameObject activator, Interactables.Base.Interactions.Interaction interaction) {
			if (!_entryAvailable) {
				return;
			}

			_currentOwner = activator.GetComponent<PlayerCharacter>();

			if (_currentOwner == null) {
				return;
			}

			_isShow = true;

			// Without a pending event the poster is shown with no use text, so only the caption
			// appears.
			if (eventPrefab != null && !isUsed) {
				var makeCallInteraction = new GenericInteraction(
					useDLString.Value,
					Interactables.Base.Interactions.InteractionType.USE,
					(InteractableObject)null, CallCallback, 6
					);
				makeCallInteraction.hideOverPlayerUI = true;
				_currentOwner.sensor.RemoveAdditionalInteraction(makeCallInteraction);
				_currentOwner.sensor.AddAdditionalInteraction(makeCallInteraction);
				Ui.Ingame.IngameUi.instance.ShowPosterImage(imageToShow, captionDLString.Value, useDLString.Value,false);
			} else {
				Ui.Ingame.IngameUi.instance.ShowPosterImage(imageToShow, captionDLString.Value, string.Empty, false);
			}

			_viewed = true;

			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.TurnPage, activator.transform.position);

			foreach (UnityEvent ev in ShowEvent) {
				if (ev == null) {
					continue;
				}
				ev.Invoke();
			}

			// Stops a pending MakeEntryAvailable from an earlier Hide, so it can't re-enable entry
			// while this poster is shown.
			StopAllCoroutines();
			StartCoroutine(MakeExitAvailable(0.5f));
		}

		IEnumerator MakeExitAvailable(float f) {
			_exitAvailable = false;
			yield return new WaitForSeconds(f);
			_exitAvailable = true;
			// Entry stays disabled after the delay; this is what lets Update start accepting close
			// input.
			_entryAvailable = false;
		}

		public void Update() {
			if (_currentOwner == null) {
				return;
			}

			player = ReInput.players.GetPlayer(_currentOwner.playerID);

			if (_isShow) {
				DiscardAllOtherActions();
			}

			// && binds tighter than ||, so any button closes the poster only when no call is
			// pending, while any movement closes it in either case. Holding PickUp keeps it open
			// in every case. Example: with an unused eventPrefab, a button press alone leaves it
			// open, but moving the stick closes it.
			if (!_entryAvailable) {
				if (player.GetAnyButtonDown() && (eventPrefab == null || isUsed) 
					|| player.GetAxisRaw("Move Vertical") != 0 || player.GetAxisRaw("Move Horizontal") != 0
				) {
					if (!player.GetButton("PickUp")) {
						Hide();
					}
				}
			}

			if (!_exitAvailable) {
				return;
			}
		}
		private void Hide() {
			_isShow = false;
			ResumeActions();
			// Cleared only after ResumeActions, which needs the owner; Update then stops at its
			// null check.
			_currentOwner = null;
			Ui.Ingame.IngameUi.instance.HidePosterImage();

			// The poster interaction is offered again 0.5 seconds after closing.
			StartCoroutine(MakeEntryAvailable(0.5f));
		}

		IEnumerator MakeEntryAvailable(float f) {
			_entryAvailable = false;
			yield return new WaitForSeconds(f);
			_entryAvailable = true;
		}

		/// <summary>
		/// Reapplied every frame from Update while the poster is shown.
		/// </summary>
		void DiscardAllOtherActions() {
			_currentOwner.sensor.canSee = false;
			_currentOwner.actions.canUseAim = false;
			_currentOwner.inventory.SetCanUse(false);
		}

		void ResumeActions() {
			_currentOwner.inventory.SetCanUse(true);
			_currentOwner.sensor.canSee = true;
			_currentOwner.actions.canUseAim = true;
			// Also removes the call interaction added in LookCallback.
			_currentOwner.sensor.ClearAdditionalInteraction();
		}
	}
}
