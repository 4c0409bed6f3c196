/*
 * Tutorial poster tied to targetActor. It closes when a trap is used or when targetActor dies, and
 * it hides itself instead of offering an interaction once targetActor is missing or dead. Both
 * message subscriptions are made when it opens and are released by Hide.
 */
namespace Assets.Scripts.Interactables.Other
{
    using System.Collections.Generic;
    using global::Interactables.Base.Interactions;
    using UnityEngine;

    public class TutorialUseTrapInteractable : TutorialBaseInteractable, InteractionSource
    {
        #region Fields

        private TinyMessenger.TinyMessageSubscriptionToken token;
        private TinyMessenger.TinyMessageSubscriptionToken token2;
        #endregion

        #region Class metadata

        public TutorialUseTrapInteractable()
        {
        }

        #endregion

        #region Methods

        public void onItemGot(UseTrapMessage ob)
        {
            this.Hide();
        }

        /// <summary>
        /// Checked on every request, so the poster disappears at the next query after the target is
        /// gone.
        /// </summary>
        public override IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            if (this.targetActor == null || this.targetActor.health.IsDead())
            {
                this.Hide();
                return new List<Interaction>();
            }
            return base.GetInteractions(user);
        }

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
            this.token = Messenger.episode.Subscribe<UseTrapMessage>(this.onItemGot);
            this.token2 = Messenger.episode.Subscribe<ActorDeathMessage>(this.OnActorDead);
            // Handles a target that died before opening; Hide here runs after both subscriptions
            // exist, so it releases them at once.
            if (targetActor == null || targetActor.health.IsDead())
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Tokens are null-checked because Hide, and so this method, can run before
        /// SubscribeForEvent, for example from GetInteractions or the multiplayer check in Awake.
        /// </summary>
        public override void UnSubscribeFromEvent()
        {
            if (this.token2 != null)
            {
                Messenger.episode.Unsubscribe<ActorDeathMessage>(this.token2);
            }

            if (this.token != null)
            {
                Messenger.episode.Unsubscribe<UseTrapMessage>(this.token);
            }
        }

        #endregion

    }
}
