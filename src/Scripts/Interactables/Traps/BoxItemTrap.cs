/*
 * Handles a kinematic box whose USE prompt only makes the user say a localized line about needing
 * a forklift. DropBox is the entry point that releases it to physics and unparents it. For the
 * next 1.5 s, any character collider entering its trigger takes damage. Touching Ground in that
 * window starts an explosion after 0.5 s when explodeOnFall is set.
 */
using System.Collections;
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using Ui;
using UnityEngine;

namespace Interactables.Traps {
	public class BoxItemTrap : MonoBehaviour {

		InteractableObject io;
		public InteractableObject io2;
		public Rigidbody rb;
		bool isActive = false;
		CharacterBase currentUser;
		public string contextHelp;
		public bool checkUse;
		public bool explodeOnFall;
		public float zMod;
		public float yMod;
		public float yRotation;
		/// <summary>
		/// False during the 1.5 s fall window, then true again.
		/// </summary>
		public bool IsUseble = true;
		/// <summary>
		/// Applied once per trigger entry, so a character that re-enters during the window is hit
		/// again.
		/// </summary>
		public int damage = 200;
		DynamicLocalizedString contextHelpDLString;
		DynamicLocalizedString needForkliftHelpDLString;
		
		string iNeedForklift = "I need forklift";

		private void Awake()
		{
			rb = GetComponent<Rigidbody>();
			// Replaces any inspector value with the InteractableObject on this same object.
			io2 = GetComponent<InteractableObject>();
			rb.isKinematic = true;
			contextHelpDLString = new DynamicLocalizedString(contextHelp, LocalizationStrings.Category_Interactable);
			needForkliftHelpDLString = new DynamicLocalizedString(iNeedForklift, LocalizationStrings.Category_Interactable);
		}

		public IEnumerable<Interaction> GetInteractions(CharacterBase user = null)
		{
			// Stored so the callback speaks through the character who last queried; the callback's
			// activator argument is not read.
			currentUser = user;
			List<Interaction> list = new List<Interaction>();
			list.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io2, new GenericInteraction.InteractionActivationCallback(BoxUseCallBack), 6));
			return list;
		}

		private void BoxUseCallBack(GameObject activator, Interaction interaction)
		{
			currentUser.hud.Say(needForkliftHelpDLString.Value);
		}
		public void DropBox()
		{
			isActive = true;
			rb.isKinematic = false;
			rb.useGravity = true;
			IsUseble = false;
			// Unparenting lets the box fall free instead of moving with its holder.
			transform.parent = null;
			StartCoroutine(Wait()); 
		}


		IEnumerator DestroyIt()
		{
			yield return new WaitForSeconds(0.5f);
			if (explodeOnFall) {
				GetComponent<Explodable>().ExplodeIfPossible();
			}
		}
		IEnumerator Wait()
		{
			yield return new WaitForSeconds(1.5f);
			IsUseble = true;
			isActive = false;
		}


		public bool getUsed()
		{
			return io2.isUsed;
		}
		public void OnTriggerEnter(Collider other)
		{
			if (!isActive)
			{
				return;
			}
			// Ground contact does not return, so a ground collider that also has CharacterHealth
			// would take damage too.
			if (other.gameObject.layer == LayerMask.NameToLayer("Ground"))
			{
				StartCoroutine(DestroyIt());
			}
			CharacterHealth characterHealth = other.gameObject.GetComponent<CharacterHealth>();
			if (characterHealth == null)
			{
				return;
			}
			characterHealth.ReceiveDamage(damage, DamageType.PHYSICAL, false, string.Empty);
		}
	}
}
