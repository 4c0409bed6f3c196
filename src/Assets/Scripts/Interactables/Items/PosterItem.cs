/*
 * Shows a poster image with a localized caption when a player uses the object in the world, and
 * hides it on the next input. Awake resolves the caption and caches the Rewired players for the
 * current game type. Show records the activating character and its position, blocks re-entry and
 * opens the poster. While activatorGo is set, Update keeps that character's sight, aiming and item
 * use switched off. It closes the poster through Hide on any press other than crouch, or on a move
 * of more than 0.2 units. Hide restores the character, closes the image and reopens entry after
 * half a second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Interactables.Base.Interactions;
using Rewired;
using Ui;
using Ui.Ingame;
using UnityEngine;

namespace Interactables.Items
{
    public class PosterItem : Interactables.Items.Base.Item
    {
        public Sprite imageToShow;
        public string captionText;

        /// <summary>
        /// Filled only for the Single and Multiplayer game types; any other type leaves it null,
        /// yet Update iterates it once a poster is open.
        /// </summary>
        Rewired.Player[] players;
        private Ui.DynamicLocalizedString captiontextDLString;
        private Vector3 activationPos;
        private GameObject activatorGo;
        /// <summary>
        /// Taken from the activator's PlayerCharacter in Show; an activator without one makes Show
        /// return before anything opens.
        /// </summary>
        private PlayerCharacter _currentOwner;

        /// <summary>
        /// Gates both the world prompt and Show. It is false while the poster is open and for 0.5
        /// seconds after it closes.
        /// </summary>
        private bool entryAvailable = true;

        public override void Awake()
        {
            base.Awake();
            SetPickable();
            captiontextDLString = new DynamicLocalizedString(captionText, LocalizationStrings.Category_Interactable);

            if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single)
            {
                players = new Rewired.Player[1];
                players[0] = ReInput.players.GetPlayer(0);
            }
            else if(AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer)
            {
                players = new Rewired.Player[2];
                players[0] = ReInput.players.GetPlayer(0);
                players[1] = ReInput.players.GetPlayer(1);
            }
        }

        protected override Interactables.Base.Interactions.Interaction GetInventoryUseInteraction()
        {
            return null;
        }

        protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
        {
            if(entryAvailable)
                return new GenericInteraction(useContextHelpDLString.Value, InteractionType.USE, io, Show, 0);

            return null;
        }
        
        protected override Interactables.Base.Interactions.Interaction GetInventoryUseAim()
        {
            return null;
        }
        
        private void Show(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            if (!entryAvailable)
                return;

            activatorGo = activator;
            // Captured so that Update can close the poster once the character moves more than 0.2
            // units from here.
            activationPos = activator.transform.position;

            _currentOwner = activatorGo.GetComponent<PlayerCharacter>();
            if (_currentOwner == null) return;

            entryAvailable = false;
            
            IngameUi.instance.ShowPosterImage(imageToShow, captiontextDLString.Value, string.Empty, false);

            // Both a use message and a get message are published for the same item.
            Messenger.episode.Publish(new UseItemMessage(this));
            Messenger.episode.Publish(new GetItemMessage(this));
        }

        private void Update()
        {
            // Nothing to watch until Show sets the activator; Update clears it again just before
            // calling Hide.
            if (!activatorGo) return;
            
            if (_currentOwner != null)
            {
                // Applied on every frame while the poster is open, not only once.
                DiscardAllOtherActions();
            }

            foreach (Player player in players)
            {
                // Crouch held with other buttons keeps the poster open, while any press without
                // crouch held closes it. For example, crouch plus jump does nothing, but jump
                // alone closes it. Moving more than 0.2 units closes it regardless of input.
                if ((player.GetAnyButtonDown() && !player.GetButton((int)CharacterActions.CROUCH)) || (Vector3.Distance(activatorGo.transform.position, activationPos) > 0.2f))
                {
                    // The activator is cleared first so later Updates return early. The break
                    // makes Hide run only once, even when both players press in the same frame.
                    activatorGo = null;
                    Hide();
                    break;
                }
            }
        }

        private void Hide()
        {
            ResumeActions();
            _currentOwner = null;
            IngameUi.instance.HidePosterImage();
            // Half-second cooldown before the world prompt is offered again.
            StartCoroutine(MakeEntryAvailable(.5f));
        }

        private IEnumerator MakeEntryAvailable(float f)
        {
            entryAvailable = false;
            yield return new WaitForSeconds(f);
            entryAvailable = true;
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
            // ResumeActions restores the same three flags that DiscardAllOtherActions turns off,
            // in a different order. It also clears the sensor's additional interaction.
            _currentOwner.sensor.ClearAdditionalInteraction();
        }
    }
}
