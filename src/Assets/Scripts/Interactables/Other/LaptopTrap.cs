/*
 * Implements a laptop the player can open to view a full-screen image and caption, which can
 * optionally start an episode event. GetInteractions offers one USE entry that leads to
 * LookCallback. LookCallback stores the opening player and shows the poster, and when an event is
 * still pending it adds a second prompt that leads to CallCallback. Update then blocks the
 * player's other actions each frame and calls Hide on movement or a qualifying button press. Hide
 * restores those actions and reopens entry after a 0.5 s cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Interactables;
using Interactables.Base.Interactions;
using Interactables.Traps;
using Rewired;
using Ui;
using Ui.Ingame;
using UnityEngine;
using DynamicLocalizedString = Ui.DynamicLocalizedString;

namespace Assets.Scripts.Interactables.Other
{
    public class LaptopInteractable : TrapBase, InteractionSource
    {
        public Sprite imageToShow;

        public string captionText;

        public string useText;

        public GameObject eventPrefab;

        public bool startOnOpen;

        private PlayerCharacter _currentOwner;

        private DynamicLocalizedString useTextDLString;

        private DynamicLocalizedString captionTextDLString;

        private bool _isShow;

        private Player player;
        
        public void Awake()
        {
            base.Awake();
            useTextDLString = new DynamicLocalizedString(useText, LocalizationStrings.Category_Interactable);
            captionTextDLString = new DynamicLocalizedString(captionText, LocalizationStrings.Category_Interactable);
        }

        /// <summary>
        /// Returns an empty list while the poster is open or during the reopen cooldown, so a
        /// laptop cannot be opened twice at once.
        /// </summary>
        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            if (_entryAvailable)
            {
                List<Interaction> list = new List<Interaction>();
                list.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, LookCallback, 6));
                return list;
            }
            return new List<Interaction>();
        }

        /// <summary>
        /// Fires from the extra prompt added in LookCallback: it marks the trap used, closes the
        /// poster (which clears the extra prompt) and starts the event.
        /// </summary>
        private void CallCallback(GameObject activator, Interaction interaction)
        {
            _currentOwner.animations.ShowOneShotCall();
            SetUsed(activator, true);
            Hide();
            EpisodeController.instance.events.StartEvent(eventPrefab);
        }

        /// <summary>
        /// With startOnOpen set, the event starts on opening and not through the extra prompt. The
        /// extra prompt and its label in the poster appear only while an event prefab exists and
        /// isUsed is false.
        /// </summary>
        private void LookCallback(GameObject activator, Interaction interaction)
        {
            if (!_entryAvailable) return;
            _currentOwner = activator.GetComponent<PlayerCharacter>();
            if (_currentOwner == null) return;
            if (startOnOpen)
            {
                SetUsed(activator, true);
                EpisodeController.instance.events.StartEvent(eventPrefab);
            }
            _isShow = true;
            if (eventPrefab != null && !isUsed)
            {
                Interaction interaction2 = new GenericInteraction(useTextDLString.Value, InteractionType.USE, null, CallCallback, 6);
                interaction2.hideOverPlayerUI = true;
                _currentOwner.sensor.RemoveAdditionalInteraction(interaction2);
                _currentOwner.sensor.AddAdditionalInteraction(interaction2);
                IngameUi.instance.ShowPosterImage(imageToShow, captionTextDLString.Value, useTextDLString.Value, false);
            }
            else
            {
                IngameUi.instance.ShowPosterImage(imageToShow, captionTextDLString.Value, string.Empty, false);
            }
            Messenger.episode.Publish(new UseTrapMessage(this));
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.TurnPage, activator.transform.position);
            _entryAvailable = false;
            // Stops any MakeEntryAvailable still running from an earlier Hide, so it cannot reset
            // _entryAvailable to true while the poster is open.
            StopAllCoroutines();
            StartCoroutine(MakeExitAvailable(0.5f));
        }

        private bool _exitAvailable = true;

        private IEnumerator MakeExitAvailable(float f)
        {
            _exitAvailable = false;
            yield return new WaitForSeconds(f);
            _exitAvailable = true;
        }

        private bool _entryAvailable = true;

        /// <summary>
        /// After Hide, _currentOwner is null, so the cooldown frames return early.
        /// </summary>
        public void Update()
        {
            if (_currentOwner == null) return;
            player = ReInput.players.GetPlayer(_currentOwner.playerID);
            if (_isShow)
            {
                DiscardAllOtherActions();
            }
            if (!_entryAvailable)
            {
                // A button press closes the poster only when no event is pending, while any
                // movement closes it in every case. Holding PickUp keeps it open, so the press
                // that opened it does not close it in the same frame.
                if (player.GetAnyButtonDown() && (eventPrefab == null || isUsed) || player.GetAxisRaw("Move Vertical") != 0 || player.GetAxisRaw("Move Horizontal") != 0)
                {
                    if (!player.GetButton("PickUp")) Hide();
                }
            }
        }

        /// <summary>
        /// ResumeActions reads _currentOwner, so it has to run before the owner is cleared.
        /// </summary>
        private void Hide()
        {
            _isShow = false;
            ResumeActions();
            _currentOwner = null;
            IngameUi.instance.HidePosterImage();
            StartCoroutine(MakeEntryAvailable(0.5f));
        }

        private IEnumerator MakeEntryAvailable(float f)
        {
            _entryAvailable = false;
            yield return new WaitForSeconds(f);
            _entryAvailable = true;
        }

        private void DiscardAllOtherActions()
        {
            _currentOwner.sensor.canSee = false;
            _currentOwner.actions.canUseAim = false;
            _currentOwner.inventory.SetCanUse(false);
        }

        private void ResumeActions()
        {
            _currentOwner.inventory.SetCanUse(true);
            _currentOwner.sensor.canSee = true;
            _currentOwner.actions.canUseAim = true;
            _currentOwner.sensor.ClearAdditionalInteraction();
        }
    }
}
