using Interactables.Base;
using UnityEngine;

namespace Interactables.Base.Interactions
{
    /// <summary>
    /// One offered action. isExclusive is read-only, while callers may change hideOverPlayerUI.
    /// </summary>
    public interface Interaction
    {
        bool isExclusive { get; }
        bool hideOverPlayerUI { get; set; }

        string GetContextHelp();
        InteractableObject GetOutlinedTarget();
        InteractionType GetInteractionType();
        void ActivateInteraction(GameObject activator);
        int GetPriority();
    }
}
