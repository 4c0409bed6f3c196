/*
 * Offers a single use interaction on a DJ console. Using it plays a scratch sound effect and then
 * switches the app's audio to a random gameplay track.
 */
using System.Collections;
using System.Collections.Generic;
using static Assets.Scripts.Audio.AudioBank;
using Interactables.Base;
using Interactables.Base.Interactions;
using Ui;
using Ui.Screens;
using UnityEngine;

namespace Interactables.Other
{
    public class DjConsoleInteractable : MonoBehaviour, InteractionSource
    {
        private InteractableObject io;

        public string contextHelp;
        private DynamicLocalizedString contextHelpDLString;


        public void Awake()
        {
            io = GetComponent<InteractableObject>();
            // The localized prompt is built once here from the inspector key, so GetInteractions
            // only has to read its Value.
            contextHelpDLString = new DynamicLocalizedString(contextHelp, LocalizationStrings.Category_Interactable);
        }


        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
           var actions = new List<Interaction>();
            actions.Add(new GenericInteraction(contextHelpDLString.Value,
                                               InteractionType.USE,
                                               io, PlayNextTrack, 0));

            return actions;
        }

        void PlayNextTrack(GameObject activator, Interaction interaction)
        {
            // default(Vector3) is the zero vector, so the scratch one-shot plays at the world
            // origin rather than at the console.
            AppController.instance.audio.PlayOneShot(AudioSample.DjScratch, default(Vector3));
            AppController.instance.audio.PlayRandomGameplayTrack();
        }
    }
}
