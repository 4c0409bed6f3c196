/*
 * Offers a USE interaction even after use, and its callback only marks the trap used through
 * SetUsed with the activator.
 */
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using UnityEngine;

namespace Interactables.Traps {
	public class CallAliensTrapInteractable : TrapBase, InteractionSource
	{
		public IEnumerable<Interaction> GetInteractions(CharacterBase user)
		{
			var list = new List<Interaction>();
			list.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, new GenericInteraction.InteractionActivationCallback(CallAliensAction), 0));
			return list;
		}

		private void CallAliensAction(GameObject activator, Interaction interactio) {
			SetUsed(activator);
		}
	}

}
