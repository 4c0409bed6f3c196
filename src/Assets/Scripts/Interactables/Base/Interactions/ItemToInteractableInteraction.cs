/*
 * Targeted interaction limited to MonoBehaviours that implement ItemTarget; it carries an item
 * target type and starts with no target.
 */
using System;
using Interactables.Items.Base;
using UnityEngine;

namespace Interactables.Base.Interactions
{
    public class ItemToInteractableInteraction<T> : TargetedInteraction<T> where T : MonoBehaviour, ItemTarget
    {
        public Type itemTargetType { get; private set; }

        /// <summary>
        /// The base gets a null target, so SetTarget must run before activation for the callback to
        /// receive one.
        /// </summary>
        public ItemToInteractableInteraction(string contextHelp, InteractionType interactionType, InteractableObject outlinedTarget, TargetedInteractionActivationCallback<T> callback, int priority, Type itemTargetType) : base(contextHelp, interactionType, outlinedTarget, callback, priority, null)
        {
            this.itemTargetType = itemTargetType;
        }

        public void SetTarget(T newTarget)
        {
            target = newTarget;
        }
    }
}
