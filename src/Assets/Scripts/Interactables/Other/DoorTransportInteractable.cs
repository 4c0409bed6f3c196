/*
 * Offers either an open or a close use interaction for a TransportDoor, chosen from the door's
 * isOpen state each time interactions are queried. The localized prompts are prepared in Awake.
 * Each callback forwards to the door's Open or Close and passes the same string argument.
 */
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using Ui;
using UnityEngine;
using Assets.Scripts.Lib.Transport;

namespace Assets.Scripts.Interactables.Other
{
    public class DoorTransportInteractable : MonoBehaviour, InteractionSource
    {
        private bool open;
        private InteractableObject io;

        public string contextOpenHelp;
        private DynamicLocalizedString contextOpenDLString;

        public string contextCloseHelp;
        private DynamicLocalizedString contextCloseDLString;

        public TransportDoor door;

        public void Awake()
        {
            io = GetComponent<InteractableObject>();
            contextOpenDLString = new DynamicLocalizedString(contextOpenHelp, LocalizationStrings.Category_Interactable);
            contextCloseDLString = new DynamicLocalizedString(contextCloseHelp, LocalizationStrings.Category_Interactable);
        }


        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            // Open is offered only when a door is assigned and is closed. In every other case,
            // including an open door or no door at all, the close interaction below is returned
            // instead.
            if (door != null && !door.isOpen)
            {
                var openActions = new List<Interaction>();
                openActions.Add(new GenericInteraction(contextOpenDLString.Value,
                    InteractionType.USE,
                    io, OpenCallback, 6));
                return openActions;
            }

            var actions = new List<Interaction>();
            actions.Add(new GenericInteraction(contextCloseDLString.Value,
                                               InteractionType.USE,
                                               io, SitCallback, 4));
            return actions;
        }

        void SitCallback(GameObject activator, Interaction interaction)
        {
            // Closes the door; this is reached from the interaction built with the close prompt.
            door.Close("InteractDoor");
        }

        void OpenCallback(GameObject activator, Interaction interaction)
        {
            door.Open("InteractDoor");
        }
    }
}
