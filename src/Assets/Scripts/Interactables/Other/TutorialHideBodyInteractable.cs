/*
 * Tutorial poster that closes on a BodyContainedMessage. It subscribes in Awake as well as when
 * opened, so a body stored before the poster is opened also hides it.
 */
namespace Assets.Scripts.Interactables.Other
{
    using global::Interactables.Base.Interactions;

    public class TutorialHideBodyInteractable : TutorialBaseInteractable, InteractionSource
    {
        #region Fields

        private TinyMessenger.TinyMessageSubscriptionToken token;
        #endregion

        #region Class metadata

        public TutorialHideBodyInteractable()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the base setup first, so the border, strings and multiplayer check are done before
        /// the subscription is made.
        /// </summary>
        public new void Awake()
        {
            base.Awake();

            this.token = Messenger.episode.Subscribe<BodyContainedMessage>(this.onItemGot);
        }

        public void onItemGot(BodyContainedMessage ob)
        {
            this.Hide();
        }


        /// <summary>
        /// Stores the new subscription in the same token field that Awake set; UnSubscribeFromEvent
        /// removes whichever one is held there.
        /// </summary>
        public override void SubscribeForEvent()
        {
            this.token = Messenger.episode.Subscribe<BodyContainedMessage>(this.onItemGot);
        }

        public override void UnSubscribeFromEvent()
        {
            Messenger.episode.Unsubscribe<BodyContainedMessage>(this.token);
        }

        #endregion
    }
}
