/*
 * Interaction that stores its help text, type, outlined target, priority and a callback, and on
 * activation calls that callback with the activator and itself. Subclasses change behavior by
 * overriding the virtual getters, isExclusive or ActivateInteraction.
 */
using Interactables.Base;
using UnityEngine;

namespace Interactables.Base.Interactions
{
	public class GenericInteraction : Interaction
	{
		public delegate void InteractionActivationCallback(GameObject activator, Interaction interaction);

		private string contextHelp;
		private InteractableObject outlinedTarget;
		private InteractionType interactionType;
		private InteractionActivationCallback callback;

		/// <summary>
		/// Public field, readable directly or through GetPriority; defaults to 0 when the
		/// constructor is given none.
		/// </summary>
		public int priority;

		public bool hideOverPlayerUI { get; set; }

		public GenericInteraction(string contextHelp, InteractionType interactionType, InteractableObject outlinedTarget, InteractionActivationCallback callback, int priority = 0)
		{
			this.contextHelp = contextHelp;
			this.outlinedTarget = outlinedTarget;
			this.interactionType = interactionType;
			this.callback = callback;
			this.priority = priority;
		}

		public virtual bool isExclusive
		{
			get
			{
				return false;
			}
		}

		public virtual string GetContextHelp()
		{
			return contextHelp;
		}

		/// <summary>
		/// Lets the outlined target be swapped after construction; GetOutlinedTarget returns
		/// whatever was set last.
		/// </summary>
		public virtual void SetOutlinedTarget(InteractableObject newTarget)
		{
			outlinedTarget = newTarget;
		}

		public virtual InteractableObject GetOutlinedTarget()
		{
			return outlinedTarget;
		}

		public virtual InteractionType GetInteractionType()
		{
			return interactionType;
		}

		public virtual void ActivateInteraction(GameObject activator)
		{
			// A null callback throws NullReferenceException here, so subclasses that pass null to
			// this constructor must override this method.
			callback(activator, this);
		}

		public int GetPriority()
		{
			return priority;
		}
	}
}
