/*
 * Links two entrance objects so a player can jump from one to the other. An entrance passes the
 * user and itself to UseCallback, which drops whatever the user carries and plays the shortcut
 * animation. When that animation calls back, the user is moved to the opposite entrance. The
 * beingUsed flag blocks a second jump until the callback runs, whether or not the animation
 * reports success. If the Destructable breaks, both entrances and this component are removed; a
 * Lockable firing its onDestruct event only unregisters the entrances and sets locked.
 */
using UnityEngine;
using System.Collections.Generic;
using Interactables.Base.Interactions;
using Interactables.Base.Misc;
using Interactables.Base;
using Assets.Scripts.Audio;
using Navigator;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine.Events;

namespace Interactables.Shortcuts {
    public class LevelShortcut : MonoBehaviour {
        public Lockable lockable;
        public Destructable destructable;
        public LevelShortcutEntranceInteractable entranceA;
        public LevelShortcutEntranceInteractable entranceB;
        /// <summary>
        /// Invoked in list order on each accepted jump; null slots are skipped.
        /// </summary>
        public List<UnityEvent> OnJumpEvents = new List<UnityEvent>();
        public string contextHelp;
        public Ui.DynamicLocalizedString contextHelpDLString;

        /// <summary>
        /// Set at the start of a jump and cleared by either teleport callback; while true, further
        /// UseCallback calls return with no effect.
        /// </summary>
        [HideInInspector]
        public bool beingUsed;

        public bool expired;
        public bool locked = false;
        /// <summary>
        /// Kept from UseCallback until the animation callback, because those callbacks receive only
        /// a success flag and not the user.
        /// </summary>
        private PlayerCharacter currentUser;

        public void Awake() {
            if (destructable != null) {
                destructable.onDestruct += OnDestruct;
            }
            if (lockable != null) {
                lockable.onDestruct += OnLock;
            }

            // Built once here; entrances read its Value each time they list their interactions.
            contextHelpDLString = new Ui.DynamicLocalizedString(contextHelp, Ui.LocalizationStrings.Category_Interactable);
        }

        public void UseCallback(PlayerCharacter user, LevelShortcutEntranceInteractable entrance) {
            if (beingUsed || locked) {
                return;
            }

            currentUser = user;

            beingUsed = true;

            currentUser.carrier.ForceDrop();

            // An entrance that is neither entranceA nor entranceB plays no animation, so no
            // teleport callback runs and beingUsed is not cleared by this path.
            if (entrance == entranceA) {
                user.animations.PlayShortcutAnimation(OnTelportToB);
            } else if (entrance == entranceB) {
                user.animations.PlayShortcutAnimation(OnTelportToA);
            }

            foreach (UnityEvent ev in OnJumpEvents) {
                if (ev == null) {
                    continue;
                }
                ev.Invoke();
            }
            // Uses the locationNode of the entrance the user jumped from, not the destination.
            CheckCopPirsuit(user, entrance.locationNode);
        }

        void CheckCopPirsuit(PlayerCharacter user, LocationNode loc) {
            // expired is set only when a police event is active and the user has the SUSPECT tag;
            // the search restarts from loc only if the user is also tagged BUSTED.
            if (EpisodeController.instance.events.policeEvent != null) {
                if (AllTheTags.HasTag(user.gameObject, "SUSPECT")) {
                    expired = true;
                    if (AllTheTags.HasTag(user.gameObject, "BUSTED")) {
                        EpisodeController.instance.events.policeEvent.RestartPoliceSearchAfterPlayerTeleport(loc);
                    }
                }
            }
        }

        private void OnTelportToA(bool success) {
            if (success) {
                currentUser.transform.position = entranceA.transform.position;
                AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Transition);
            }
            // Cleared even when the animation fails, so a cancelled jump leaves the shortcut
            // usable again.
            beingUsed = false;
        }

        private void OnTelportToB(bool success) {
            if (success) {
                currentUser.transform.position = entranceB.transform.position;
                AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Transition);
            }
            beingUsed = false;
        }

        private void OnDrawGizmos() {
            if (entranceA == null || entranceB == null) {
                return;
            }
            Gizmos.color = Color.white;
            Gizmos.DrawLine(entranceA.transform.position, entranceB.transform.position);
            Gizmos.DrawSphere(entranceA.transform.position, 0.50f);
            Gizmos.DrawSphere(entranceB.transform.position, 0.50f);
        }

        public void OnDestruct() {
            DisableIO();

            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.WoodCrash);
            Destroy(entranceA.gameObject);
            Destroy(entranceB.gameObject);
            // Destroys only this component; the entrance objects are destroyed separately just
            // above.
            Destroy(this);
        }

        public void OnLock() {
            DisableIO();
            // Locking clears expired and sets locked, which makes UseCallback ignore every later
            // request.
            expired = false;
            locked = true;
        }

        void DisableIO() {
            // Each entrance needs an InteractableObject, because its HUD is destroyed right after
            // it is unregistered.
            InteractableObject io = entranceA.GetComponent<InteractableObject>();
            EpisodeController.instance.interactables.UnregisterInteractable(io);
            io.DestroyHud();

            io = entranceB.GetComponent<InteractableObject>();
            EpisodeController.instance.interactables.UnregisterInteractable(io);
            io.DestroyHud();
        }
    }
}
