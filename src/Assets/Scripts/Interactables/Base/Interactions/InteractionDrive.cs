using UnityEngine;

namespace Interactables.Base.Interactions
{
    public interface InteractionDrive
    {
        /// <summary>
        /// Both arguments are optional and default to null.
        /// </summary>
        void StopDrive(GameObject activator = null, Interaction interaction = null);
    }
}
