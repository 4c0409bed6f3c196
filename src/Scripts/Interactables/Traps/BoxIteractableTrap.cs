/*
 * Handles a kinematic box whose USE prompt only makes the user ask for a forklift. DropBox
 * releases it to the rigidbody's own gravity setting and unparents it. While active, characters
 * entering its trigger take damage. Each Ground contact starts a 2 s wait, after which the box
 * freezes again and becomes usable.
 */
using System.Collections;
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using Ui;
using UnityEngine;

namespace Interactables.Traps {
	public class BoxIteractableTrap : MonoBehaviour, InteractionSource {

		InteractableObject io;
		Rigidbody rb;
		bool isActive = false;
		CharacterBase currentUser;
		public string contextHelp;
		public bool IsUseble = true;
		public int damage = 200;
		DynamicLocalizedString contextHelpDLString;
		DynamicLocalizedString needForkliftHelpDLString;

		string iNeedForklift = "I need forklift";

		private void Awake()
		{
			// IsUseble here is the inspector value; when it is false, io stays unassigned.
			if (IsUseble)
			{
				io = GetComponent<InteractableObject>();
			}
			rb = GetComponent<Rigidbody>();
			rb.isKinematic = true;
			contextHelpDLString = new DynamicLocalizedString(contextHelp, LocalizationStrings.Category_Interactable);
			needForkliftHelpDLString = new DynamicLocalizedString(iNeedForklift, LocalizationStrings.Category_Interactable);
		}

		public IEnumerable<Interaction> GetInteractions(CharacterBase user)
		{
			currentUser = user;
			List<Interaction> list = new List<Interaction>();
			list.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, new GenericInteraction.InteractionActivationCallback(BoxUseCallBack), 6));
			return list;
		}

		private void BoxUseCallBack(GameObject activator, Interaction interaction)
		{
			currentUser.hud.Say(needForkliftHelpDLString.Value);
		}
		public void DropBox()
		{
			isActive = true;
			// Gravity is not switched on here, so the box falls only if the rigidbody already uses
			// gravity.
			rb.isKinematic = false;
			IsUseble = false;
			transform.parent = null;
		}

		/// <summary>
		/// Until this finishes, characters entering the trigger during the 2 s after landing are
		/// still damaged.
		/// </summary>
		IEnumerator Wait()
		{
			yield return new WaitForSeconds(2f);
			rb.isKinematic = true;
			IsUseble = true;
			isActive = false;
		}


		public void OnTriggerEnter(Collider other)
		{
			if (!isActive)
			{
				return;
			}
			if (other.gameObject.layer == LayerMask.NameToLayer("Ground"))
			{
				// Every Ground entry starts its own Wait, so several contacts run overlapping
				// resets.
				StartCoroutine(Wait());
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
