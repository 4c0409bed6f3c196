/*
 * Using this item from the inventory plays a one-shot call animation on its owner, destroys the
 * item from the owner's inventory and starts one event picked at random from eventsList through
 * the episode's event system. The item offers no world or aim interaction.
 */
using System.Collections.Generic;
using Ai;
using Characters.Actors.Animals.Cat;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

namespace Interactables.Items
{
    public class CellphoneItem : Item
    {
        private Actor targetActor;
        /// <summary>
        /// Candidate events for Use. The integer overload of Random.Range excludes its upper bound,
        /// so with 3 entries rand is 0, 1 or 2.
        /// </summary>
        public List<GameObject> eventsList = new List<GameObject>();
        protected override Interaction GetInventoryUseInteraction()
        {
            // The interaction has no interactable object, and it hides the overhead player UI.
            Interaction interaction =
                new TargetedInteraction<Actor>(useContextHelpDLString.Value, InteractionType.USE_ITEM, null,
                    Use);
            interaction.hideOverPlayerUI = true;
            return interaction;
            
        }

        protected override Interaction GetWorldUseInteraction()
        {
            return null;
        }

        protected override Interaction GetInventoryUseAim()
        {
            return null;
        }

        void Use(GameObject activator, Interaction interaction, Actor target)
        {
            owner.animations.ShowOneShotCall();
            owner.inventory.DestoryCurrentItem();
            int rand = Random.Range(0, eventsList.Count);
            EpisodeController.instance.events.StartEvent(eventsList[rand]);
        }
    }
}
