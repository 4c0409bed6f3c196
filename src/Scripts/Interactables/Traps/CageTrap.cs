/*
 * Runs a cage trap offered only while unused. Using it marks it used, disables the door collider
 * and publishes a UseTrapMessage. One second later every actor in aiList gets the configured
 * behaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using NodeCanvas.StateMachines;
using UnityEngine;

namespace Interactables.Traps {
	public class CageTrap : TrapBase, InteractionSource {

		public Collider doorCollider;
		public List<ActorAi> aiList;
		public FSM behavior;

		public IEnumerable<Interaction> GetInteractions(CharacterBase user = null)
		{
			if (isUsed)
			{
				return new List<Interaction>();
			}
			var list = new List<Interaction>();
			list.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, new GenericInteraction.InteractionActivationCallback(UseTrap), 0));
			return list;
		}

		void UseTrap(GameObject activator, Interaction interaction)
		{
			SetUsed(activator);
			OpenDoor();
			// With a delay of 1 the loop runs once, waits a second, then calls SetnewBehavior.
			StartCoroutine(DelayedAction(1, SetnewBehavior));
			Messenger.episode.Publish(new UseTrapMessage(this));
		}

		private void SetnewBehavior() {
			foreach (var ai in aiList) {
				ai.SetNewBehavior(behavior);
			}
		}

		/// <summary>
		/// tickAct runs at the start of each one-second step, and act runs after all of them. With
		/// a delay of 0, act runs during StartCoroutine, before the first frame yields.
		/// </summary>
		private IEnumerator DelayedAction(int delay, Action act, Action tickAct = null) {
			for (int i = 0; i < delay; i++) {
				if (tickAct != null) {
					tickAct();
				}
				yield return new WaitForSeconds(1);
			}
			if (act != null) {
				act();
			}
		}

		void OpenDoor()
		{
			doorCollider.enabled = false;
		}
	}
}
