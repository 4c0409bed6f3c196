/*
 * One-shot trap that, when a PLAYER-tagged character uses it, marks itself used and fires each
 * configured UnityEvent in list order.
 */
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using UnityEngine.Events;

namespace Interactables.Traps
{
    public class YetiFootTrap : TrapBase, InteractionSource
    {
        public List<UnityEvent> ShowEvent = new List<UnityEvent>();
        
        
        
        /// <summary>
        /// The interaction stays offered after a non-player use, because only the PLAYER branch of
        /// StartToSing sets isUsed.
        /// </summary>
        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            //translate moved to Awake

            if (isUsed == true)
            {
                return new List<Interaction>();
            }

            var interactions = new List<Interaction>();

            interactions.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io,
                (activator, interactio) => StartToSing(activator, interactio)));

            return interactions;
        }

        /// <summary>
        /// SetUsed with a PLAYER activator also publishes UseTrapMessage. Null entries in ShowEvent
        /// are skipped.
        /// </summary>
        private void StartToSing(GameObject activator, Interaction interactio)
        {
            if (activator != null)
            {
                if (AllTheTags.HasTag(activator, "PLAYER"))
                {
                    SetUsed(activator);
                    
                    foreach (var pow in ShowEvent)
                    {
                        if(pow == null) continue;
                        {
                            pow.Invoke();
                        }
                    }
                }
            }

        }
    }
}
