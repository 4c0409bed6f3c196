/*
 * Forwards each trigger entry on this collider to FromTriggerEnter on the ForkliftInteractable
 * found on this object or a parent.
 */
using UnityEngine;

namespace Interactables.Traps
{
	public class ForkliftTrigger : MonoBehaviour
	{
		private ForkliftInteractable forkLiftBace;

		public void Awake()
		{
			forkLiftBace = transform.GetComponentInParent<ForkliftInteractable>();
		}

		private void OnTriggerEnter(Collider other)
		{
			forkLiftBace.FromTriggerEnter(other);
		}
	}
}
