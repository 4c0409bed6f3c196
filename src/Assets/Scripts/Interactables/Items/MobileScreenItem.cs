/*
 * An item with no use interactions. Its Update resets its world rotation to identity every frame,
 * so it stays unrotated however its parent turns.
 */
using UnityEngine;
using Interactables.Base.Interactions;
using Interactables.Items.Base;

namespace Interactables.Items
{
    public class MobileScreenItem : Base.Item
    {
        public void Update()
        {
            transform.rotation = Quaternion.identity;
        }

        protected override Interaction GetInventoryUseAim()
        {
            return null;
        }
        protected override Interaction GetInventoryUseInteraction()
        {
            return null;
        }
        protected override Interaction GetWorldUseInteraction()
        {
            return null;
        }
    }

}
