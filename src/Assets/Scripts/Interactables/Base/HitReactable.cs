using UnityEngine;

namespace Interactables.Base
{
    public interface HitReactable
    {
        /// <summary>
        /// Receives a hit reaction with the game object involved in the hit.
        /// </summary>
        void HitReactionCallback(GameObject hitObj);
    }
}
