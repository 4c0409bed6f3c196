/*
 * Offers no interactions: GetInteractions returns a new empty list every time. Awake caches the
 * InteractableObject and builds a localized string from contextHelp in the interactable category.
 */
using System.Collections.Generic;
using UnityEngine;
using Interactables.Base.Interactions;
using Ui;

namespace Interactables.Base.Misc
{
    public class PoisonInteractable : MonoBehaviour, InteractionSource
    {
        private InteractableObject io;
        public string contextHelp;
        public DynamicLocalizedString contextHelpDLstring;

        public void Awake()
        {
            io = GetComponent<InteractableObject>();
            contextHelpDLstring = new DynamicLocalizedString(contextHelp, LocalizationStrings.Category_Interactable);
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            return new List<Interaction>();
        }
    }
}
