/*
 * A hospital table that, once used, slides along moveVector and damages characters it passes.
 * While it moves, characters with CharacterHealth entering the trigger take damage, except the
 * last character to ask for interactions. After maxVictimCount distinct victims, nobody takes
 * damage. When it stops, the A* graph is refreshed around its old and new bounds so pathfinding
 * follows the moved table.
 */
using System.Collections.Generic;
using Interactables.Base.Interactions;
using PigeonCoopToolkit.AllTheTags.Internal;
using Pathfinding;
using UnityEngine;
using Interactables.Base;

namespace Interactables.Traps {
	public class TableHospitalInteractable : TrapBase, InteractionSource {
		public BoxCollider trigger;

		public int maxVictimCount = 4;
		public int damage = 3;
		public Vector3 moveVector;

		private bool isActive;
		private Transform cashedTransform;
		private Vector3 arrivedPoint;
		private Collider col;

		/// <summary>
		/// Instance IDs of distinct characters hit. Entering again does not add a second entry.
		/// </summary>
		List<int> victimList = new List<int> ();

		private Bounds prevBounds;
		private CharacterBase currentUser;

		public void Awake () {
			base.Awake ();
			if (trigger == null) {
				Debug.LogWarning ("No trigger is attached to this Trap " + gameObject.name);
			}
			trigger.isTrigger = true;
			cashedTransform = gameObject.transform;
			// The target is fixed in Awake from the starting position, so moveVector is relative
			// to where the table begins.
			arrivedPoint = cashedTransform.position + moveVector;

			col = GetComponent<Collider> ();
		}

		public IEnumerable<Interaction> GetInteractions (CharacterBase user) {
			// Set on every query, even when used, and read in OnTriggerEnter to spare the user.
			currentUser = user;
			if (isUsed) {
				return new List<Interaction> ();
			}
			List<Interaction> result = new List<Interaction> ();
			result.Add (new GenericInteraction (contextHelpDLString.Value, InteractionType.USE, io, ActivateTrap));			
			return result;
		}

		private void ActivateTrap (GameObject activator, Interaction interaction) {
			if (isUsed) {
				return;
			}
			SetUsed (activator, true);
			foreach (var h in GetComponentsInChildren<ItemHighlight> ()) {
				h.Disable ();
			}
			io.DestroyHud ();

			isActive = true;
		}

		public void FixedUpdate()
		{
			if (isActive) {
				if (Vector3.Distance (cashedTransform.position, arrivedPoint) > 0.6f) {
					// It moves 0.3 units per physics step and stops once within 0.6. With a 2-unit
					// move, the distance goes 2.0, 1.7, 1.4, 1.1, 0.8, 0.5, so it halts 0.5 short.
					cashedTransform.position = Vector3.MoveTowards (gameObject.transform.position, arrivedPoint, 0.3f);
				} else {
					isActive = false;
					UpdateGraph ();
				}
			}
		}

		public void UpdateGraph () {
			if (col == null)return;

			// The previous bounds are refreshed first to clear the old footprint. On the first
			// call, prevBounds is a default zero-size box at the origin.
			AstarPath.active.UpdateGraphs (prevBounds);

			Bounds bounds = col.bounds;
			// Expand adds 0.5 to the full size, which is 0.25 on each side.
			bounds.Expand (0.5f);
			AstarPath.active.UpdateGraphs (bounds);
			prevBounds = bounds;
		}

		void OnTriggerEnter (Collider other) {
			if (!isActive) {
				return;
			}

			CharacterHealth ch = other.gameObject.GetComponent<CharacterHealth> ();
			if (ch == null) {
				return;
			}

			if (other.gameObject == currentUser.gameObject) {
				return;
			}

			if (!victimList.Contains (ch.GetInstanceID ())) {
				victimList.Add (ch.GetInstanceID ());
			}

			// With the default 4, victims are hit until a fifth distinct one enters. From then on
			// the count is 5 and nobody is damaged, including earlier victims coming back.
			if (victimList.Count <= maxVictimCount) {
				ch.ReceiveDamage (damage, DamageType.PHYSICAL);
			}
		}

	}
}
