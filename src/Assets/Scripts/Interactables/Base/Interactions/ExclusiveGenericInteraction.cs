/*
 * Generic interaction that differs only by reporting isExclusive as true; every constructor
 * argument goes straight to GenericInteraction.
 */
using Interactables.Base;
using UnityEngine;

namespace Interactables.Base.Interactions
{
	public class ExclusiveGenericInteraction : GenericInteraction
	{
		public ExclusiveGenericInteraction(string contextHelp, InteractionType interactionType, InteractableObject outlinedTarget, InteractionActivationCallback callback, int priority) : base(contextHelp, interactionType, outlinedTarget, callback, priority)
		{
		}

		public override bool isExclusive
		{
			get
			{
				return true;
			}
		}
	}
}
