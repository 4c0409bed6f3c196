/*
 * A drop spot that makes a suitcase appear once a player hands over the right item. The item must
 * be the held PassableEvidenceItem. It is destroyed, the trap is marked used and its mesh renderer
 * is turned on. Otherwise the player says a "Need suitcase" line and nothing changes.
 */
using Interactables.Base;
using Interactables.Base.Interactables;
using Interactables.Base.Interactions;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using Ui;

namespace Interactables.Traps
{
	public class SuitCaseDropTrapInteractable : TrapBase, InteractionSource
	{
		public System.Collections.Generic.IEnumerable<Interaction> GetInteractions(CharacterBase user)
		{
			if (isUsed)
			{
				return new System.Collections.Generic.List<Interaction>();
			}
			System.Collections.Generic.List<Interaction> result = new System.Collections.Generic.List<Interaction> ();
			result.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, DropSuitCase));
			return result;
		}

		void DropSuitCase(GameObject activator, Interaction interactio)
		{
			// Non-player activators are ignored.
			if (activator != null && activator.HasTag("PLAYER"))
			{
				PlayerCharacter pc = activator.GetComponent<PlayerCharacter>();
				CharacterInventory inv = pc.inventory;
				// The match is on the type's full name as a string, so a type whose name contains
				// that text also passes.
				if ((inv.GetCurrentItem () == null) || (inv.GetCurrentItem().GetType () + "").Contains ("Interactables.Items.PassableEvidenceItem") == false){
					pc.hud.Say (LocalizationStrings.Get ("Need suitcase", LocalizationStrings.Category_Interactable));
					return;
				}
				inv.GetCurrentItem ().DestroyItem ();
				SetUsed (activator, true);
				// Showing the renderer is the visible result of the drop.
				GetComponent<MeshRenderer>().enabled = true;
			}
		}
	}
}
