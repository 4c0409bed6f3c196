/*
 * Tutorial poster built on TrapBase. Using it zooms the camera onto borderAnchor and opens a
 * poster with image, caption and optional use text, plus a "Skip" interaction that closes it.
 * LookCallback opens the poster and then calls SubscribeForEvent; Hide closes it, restores the
 * camera and calls UnSubscribeFromEvent. Subclasses therefore subscribe to the game message that
 * ends their lesson and call Hide from it. _entryAvailable blocks reopening while a poster is open
 * and for half a second after it closes. In multiplayer, Awake hides the poster at once.
 */
namespace Assets.Scripts.Interactables.Other
{
    using System.Collections.Generic;
    using Audio;
    using global::Interactables.Base.Interactions;
    using global::Ui;
    using global::Ui.Ingame;
    using UnityEngine;

    public class TutorialBaseInteractable : global::Interactables.Traps.TrapBase, InteractionSource
    {
        #region Fields

        public Sprite imageToShow;

        public string captionText;

        public string useText;

        public GameObject eventPrefab;

        public GameObject border;

        public LocationBorders locationBorders;

        public bool startOnOpen;

        public Actor targetActor;

        public Actor targetItem;

        public Actor targetTrap;
        public GameObject borderAnchor;
        /// <summary>
        /// False while the poster is open and for 0.5 s after Hide; GetInteractions offers nothing
        /// while it is false.
        /// </summary>
        private bool _entryAvailable = true;

        private bool _exitAvailable = true;

        /// <summary>
        /// Player who opened the poster; non-null only while it is open, and used by Hide to remove
        /// the Skip interaction from that player's sensor.
        /// </summary>
        private PlayerCharacter _currentOwner;

        private DynamicLocalizedString useTextDLString;

        private DynamicLocalizedString captionTextDLString;

        private DynamicLocalizedString skipTextDLString;

        #endregion

        #region Class metadata

        public TutorialBaseInteractable()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Strings are wrapped once here so later reads of Value give localized text; the border
        /// stays hidden until LookCallback shows it.
        /// </summary>
        public void Awake()
        {
            base.Awake();

            border.SetActive(false);
            useTextDLString = new DynamicLocalizedString(useText, LocalizationStrings.Category_Interactable);
            captionTextDLString = new DynamicLocalizedString(captionText, LocalizationStrings.Category_Interactable);
            skipTextDLString = new DynamicLocalizedString("Skip", LocalizationStrings.Category_Interactable);
            // Only the anchor's transform is read afterwards, for the zoom position and scale, so
            // its collider is switched off.
            borderAnchor.GetComponent<BoxCollider>().enabled = false;
            this.CheckMultiplayerModeAndDisableTrap();
        }


        /// <summary>
        /// Returns an empty list when the trap is used, when someone already has the poster open,
        /// or while entry is blocked; otherwise it returns one USE interaction that runs
        /// LookCallback.
        /// </summary>
        public virtual IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            if (this.isUsed)
            {
                return new List<Interaction>();
            }

            if (this._currentOwner != null)
            {
                return new List<Interaction>();
            }

            if (this._entryAvailable)
            {
                List<Interaction> result = new List<Interaction>();
                result.Add(new GenericInteraction(this.contextHelpDLString.Value, InteractionType.USE, this.io,
                    new GenericInteraction.InteractionActivationCallback(this.LookCallback), 6));

                return result;
            }

            return new List<Interaction>();
        }

        private void CallCallback(GameObject activator, Interaction interaction)
        {
            this.Hide();
        }

        public virtual void SubscribeForEvent()
        {
        }

        public virtual void UnSubscribeFromEvent()
        {
        }

        private void LookCallback(GameObject activator, Interaction interaction)
        {
            this.io.isUsed = true;
            // The zoom box is (13, 80, 15) scaled per axis by the anchor's local scale, e.g. scale
            // (2, 1, 0.5) gives (26, 80, 7.5), aimed at a point 3 units below the anchor.
            Vector3 zoomSize = new Vector3(13f,80f ,15f);
            zoomSize = new Vector3(zoomSize.x * borderAnchor.transform.localScale.x, 
                zoomSize.y * borderAnchor.transform.localScale.y,
                zoomSize.z * borderAnchor.transform.localScale.z);
            Vector3 pos = borderAnchor.transform.position - new Vector3(0f, 3f, 0f);
            Vector3 sizeHolder = new Vector3(500, 500, 500);
            this.locationBorders.ZoomTo(pos, zoomSize, sizeHolder);


            // The zoom, hiding and border all happen before the entry check below, so they run
            // even when entry is blocked.
            this.GetComponent<MeshRenderer>().enabled = false;
            this.GetComponent<Collider>().enabled = false;
            this.border.SetActive(true);

            if (!this._entryAvailable)
            {
                return;
            }

            // An activator without PlayerCharacter gets the zoom but no poster, no Skip and no
            // subscription.
            this._currentOwner = activator.GetComponent<PlayerCharacter>();
            if (this._currentOwner == null)
            {
                return;
            }

            // Skip has no target object and calls CallCallback, which only hides the poster.
            this._currentOwner.sensor.AddAdditionalInteraction(new GenericInteraction(
                this.skipTextDLString.Value,
                InteractionType.USE,
                null,
                new GenericInteraction.InteractionActivationCallback(this.CallCallback),
                -1));

            if (this.startOnOpen)
            {
                this.SetUsed(activator, true);
                EpisodeController.instance.events.StartEvent(this.eventPrefab);
            }

            // Use text appears only when there is an event prefab and the trap is not marked used;
            // otherwise the use-text slot is left empty.
            if (this.eventPrefab != null && !this.isUsed)
            {
                IngameUi.instance.ShowPosterImage(this.imageToShow, this.captionTextDLString.Value,
                    this.useTextDLString.Value, true);
            }
            else
            {
                IngameUi.instance.ShowPosterImage(this.imageToShow, this.captionTextDLString.Value,string.Empty, true);
            }

            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.TurnPage, activator.transform.position);
            this._entryAvailable = false;
            // Cancels any pending MakeEntryAvailable from an earlier Hide, which would otherwise
            // set _entryAvailable back to true while this poster is open.
            this.StopAllCoroutines();
            this.StartCoroutine(this.MakeExitAvailable(0.5f));

            this.SubscribeForEvent();
        }

        /// <summary>
        /// Holds _exitAvailable false for f seconds, then sets it true.
        /// </summary>
        private System.Collections.IEnumerator MakeExitAvailable(float f)
        {
            this._exitAvailable = false;
            yield return new WaitForSeconds(f);
            this._exitAvailable = true;
        }

        public void Update()
        {
            if (this._currentOwner == null)
            {
                return;
            }
        }

        /// <summary>
        /// The first branch runs whenever entry is blocked, which includes an open poster. It
        /// closes the image, re-enables entry after 0.5 s, returns the camera and hides the border.
        /// With entry still available, as on the multiplayer path from Awake, it only hides the
        /// mesh and collider.
        /// </summary>
        public virtual void Hide()
        {
            if (this._currentOwner != null)
            {
                this._currentOwner.sensor.ClearAdditionalInteraction();
            }

            this._currentOwner = null;
            this.io.isUsed = true;

            if (!this._entryAvailable)
            {
                IngameUi.instance.HidePosterImage();
                this.StartCoroutine(this.MakeEntryAvailable(0.5f));
                this.locationBorders.BackButtom();
                this.border.SetActive(false);
            }
            else
            {
                this.GetComponent<MeshRenderer>().enabled = false;
                this.GetComponent<Collider>().enabled = false;
            }

            this.UnSubscribeFromEvent();
        }

        /// <summary>
        /// Sets _entryAvailable false at once and true after f seconds, so the poster cannot be
        /// reopened during that delay.
        /// </summary>
        private System.Collections.IEnumerator MakeEntryAvailable(float f)
        {
            this._entryAvailable = false;
            yield return new WaitForSeconds(f);
            this._entryAvailable = true;
        }

        #endregion
        
        /// <summary>
        /// Hide takes its entry-available branch here, so in multiplayer the mesh and collider are
        /// turned off and UnSubscribeFromEvent runs before anything has subscribed.
        /// </summary>
        private void CheckMultiplayerModeAndDisableTrap()
        {
            if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer)
            {
                Hide();
            }
        }
    }
}
