/*
 * Generic interaction whose activation hands a typed target to its callback along with the
 * activator and the interaction itself.
 */
using UnityEngine;

namespace Interactables.Base.Interactions
{
	public class TargetedInteraction<T> : GenericInteraction where T : MonoBehaviour
	{
		public delegate void TargetedInteractionActivationCallback<in T1>(GameObject activator, Interaction interaction, T1 target);

		private TargetedInteractionActivationCallback<T> targetedCallback;

		protected T target;

		/// <summary>
		/// Passes a null callback to the base, so activation relies on the override below; target
		/// defaults to null.
		/// </summary>
		public TargetedInteraction(string contextHelp, InteractionType interactionType, InteractableObject outlinedTarget, TargetedInteractionActivationCallback<T> callback, int priority = 0, T target = null) : base(contextHelp, interactionType, outlinedTarget, null, priority)
		{
			targetedCallback = callback;
			this.target = target;
		}

		public override void ActivateInteraction(GameObject activator)
		{
			// Passes the target as it is at activation time, so a target changed after
			// construction is the one delivered.
			targetedCallback(activator, this, target);
		}
	}
}
