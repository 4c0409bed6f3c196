/*
 * Tutorial poster that closes when an ObjectFlameMessage arrives on the episode messenger after it
 * has been opened; Hide then removes the subscription through UnSubscribeFromEvent.
 */
namespace Assets.Scripts.Interactables.Other
{
    using global::Interactables.Base.Interactions;

    public class TutorialDestroyObjInteractable : TutorialBaseInteractable, InteractionSource
    {
        #region Fields

        private TinyMessenger.TinyMessageSubscriptionToken token;
        #endregion

        #region Class metadata

        public TutorialDestroyObjInteractable()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Any flame message closes the poster; the message contents are not inspected.
        /// </summary>
        public void onItemGot(ObjectFlameMessage ob)
        {
            this.Hide();
        }

        public override void SubscribeForEvent()
        {
            this.token = Messenger.episode.Subscribe<ObjectFlameMessage>(this.onItemGot);
        }

        public override void UnSubscribeFromEvent()
        {
            Messenger.episode.Unsubscribe<ObjectFlameMessage>(this.token);
        }

        #endregion
    }
}
