/*
 * Tutorial poster that closes once any item is crafted. Opening it subscribes to ItemCraftMessage,
 * whose handler calls Hide, and Hide's call to UnSubscribeFromEvent drops that subscription.
 */
namespace Assets.Scripts.Interactables.Other
{
    using System.Collections.Generic;
    using global::Interactables.Base.Interactions;
    using UnityEngine;

    public class TutorialCraftItemInteractable : TutorialBaseInteractable, InteractionSource
    {
        #region Fields

        private TinyMessenger.TinyMessageSubscriptionToken token;
        private TinyMessenger.TinyMessageSubscriptionToken token2;
        #endregion

        #region Class metadata

        public TutorialCraftItemInteractable()
        {
        }

        #endregion

        #region Methods

        public void onItemGot(ItemCraftMessage ob)
        {
            this.Hide();
        }

        /// <summary>
        /// Adds no conditions; the interactions are exactly those of the base poster.
        /// </summary>
        public override IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            return base.GetInteractions(user);
        }

        /// <summary>
        /// Closes the poster only when the dead actor is targetActor; deaths of other actors are
        /// ignored.
        /// </summary>
        public void OnActorDead(ActorDeathMessage obj)
        {
            if (obj.actor != this.targetActor)
            {
                return;
            }

            this.Hide();
        }

        public override void SubscribeForEvent()
        {
            this.token = Messenger.episode.Subscribe<ItemCraftMessage>(this.onItemGot);
        }

        public override void UnSubscribeFromEvent()
        {
            Messenger.episode.Unsubscribe<ItemCraftMessage>(this.token);
        }

        #endregion
    }
}
