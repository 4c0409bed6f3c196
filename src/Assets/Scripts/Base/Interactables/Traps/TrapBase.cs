/*
 * Shared base for interactable traps. Awake builds the localized help text and caches the
 * Rigidbody and InteractableObject that subclasses use, SetUsed records use and may announce it,
 * and DisarmTrap is an empty hook for subclasses.
 */
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

namespace Interactables.Traps
{
    public class TrapBase : MonoBehaviour
    {
        public              string            contextHelp;
        [HideInInspector]
        public Ui.DynamicLocalizedString contextHelpDLString;

        [HideInInspector]
        public string TwitchUserID;

        protected Rigidbody                    rb;
        protected Interactables.Base.InteractableObject io;
        protected bool                         isUsed;

        

        /// <summary>
        /// Always sets isUsed. A UseTrapMessage is published only for a non-null activator, and
        /// with playerOnly only if it carries the PLAYER tag.
        /// </summary>
        public void SetUsed(GameObject activator, bool playerOnly = true)
        {
            if (activator != null)
            {
                if (playerOnly)
                {
                    if (AllTheTags.HasTag(activator, "PLAYER"))
                    {
                        Messenger.episode.Publish(new UseTrapMessage(this));
                    }
                }
                else
                {
                    Messenger.episode.Publish(new UseTrapMessage(this));
                }
            }
            
            isUsed = true;
        }

        /// <summary>
        /// contextHelp must be non-null because it is trimmed here.
        /// </summary>
        public virtual void Awake()
        {
            contextHelpDLString = new Ui.DynamicLocalizedString(contextHelp.Trim(), Ui.LocalizationStrings.Category_Interactable);
            rb = GetComponent<Rigidbody>();
            io = GetComponent<Interactables.Base.InteractableObject>();            
        }
        
        public virtual void DisarmTrap()
        {
            
        }
    }
}
