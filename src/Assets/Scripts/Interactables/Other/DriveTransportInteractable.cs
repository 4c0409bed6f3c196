/*
 * Tracks one player occupying a vehicle by hiding that player's character while inside and showing
 * it again on exit. Callback switches between the two states using the characterInCar flag.
 * ForceEject removes the occupant from an ambulance and deals damage. GetInteractions yields an
 * empty list, so no prompt is offered through it.
 */
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using Ui;
using UnityEngine;

namespace Assets.Scripts.Interactables.Other
{
    public class DriveTransportInteractable : MonoBehaviour, InteractionSource
    {
        public enum TransportTypeE
        {
            Police = 0,
            Ambulance = 1,
            None = 2
        }

        private bool use;
        private bool characterInCar;
        private InteractableObject io;

        public string contextHelp;
        private DynamicLocalizedString contextHelpDLString;

        public string exitContextHelp;
        private DynamicLocalizedString exitContextHelpDLString;

        public TransportTypeE transportType;

        private CharacterBase currentUser;

        public void Awake()
        {
            io = GetComponent<InteractableObject>();
            contextHelpDLString = new DynamicLocalizedString(contextHelp, LocalizationStrings.Category_Interactable);
            exitContextHelpDLString = new DynamicLocalizedString(exitContextHelp, LocalizationStrings.Category_Interactable);
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            return new List<Interaction>();
        }

        private PlayerCharacter _currentOwner;

        /// <summary>
        /// A vehicle counts as occupied exactly while _currentOwner is set; Hide sets it and Show
        /// clears it.
        /// </summary>
        public bool occupied
        {
            get { return _currentOwner != null; }
        }

        private void Hide(PlayerCharacter newOwner)
        {
            // A second entrant is ignored, so the first owner stays hidden and recorded.
            if (occupied) return;

            _currentOwner = newOwner;
            _currentOwner.animations.SetHidden(true);
        }

        private void Show()
        {
            _currentOwner.animations.SetHidden(false);
            _currentOwner = null;
        }

        public void ForceEject()
        {
            // Only an occupied ambulance ejects; police or None types, or an empty vehicle, return
            // without effect.
            if (!occupied || transportType != TransportTypeE.Ambulance) return;

            _currentOwner.health.ReceiveDamage(100, DamageType.PHYSICAL, false, string.Empty);
            Show();
        }

        void Callback(GameObject activator, Interaction interaction)
        {
            if (!characterInCar)
            {
                Hide(activator.GetComponent<PlayerCharacter>());
            } else {
                Show();
            }
            // The flag is flipped after the call, so the next activation does the opposite action.
            characterInCar = !characterInCar;
        }
    }
}
