using Interactables.Base;

namespace Interactables.Items.Base
{
    public interface ItemTarget
    {
        InteractableObject interactableObject { get; }

        /// <summary>
        /// True when the given item may act on this target's interactable object.
        /// </summary>
        bool CanBeAffectedBy(Item item);
    }
}
