/*
 * Runs a bike trap that is offered only while a character stands in one of its two side triggers
 * and a BIKER-tagged character exists. Activation pushes the bike, plays the alarm, registers the
 * child node and sends the nearest biker there with the "GoToBike" behaviour. The headlights stay
 * on for alarmTime seconds. GetNpc is evaluated on each interaction query and again during
 * activation, so the nearest biker is picked anew each time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Audio;
using Assets.Scripts.Controllers.Game.AchievementController;
using static Assets.Scripts.Controllers.Game.AchievementController.StatsAndAchievements;
using Interactables.Base;
using Interactables.Base.Interactions;
using NodeCanvas.StateMachines;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

namespace Interactables.Traps {
	internal class BikeInteractable : TrapBase, InteractionSource {
        public GameObject[] headlights = new GameObject[2];
        /// <summary>
        /// Seconds the headlights stay on before they turn off and all audio on the bike stops.
        /// </summary>
        public int alarmTime;
        public GameObject wheel;
		public TriggerController triggerRight;
		public TriggerController triggerLeft;
		public FSM behavior;
		/// <summary>
		/// Scaled by 1.5 at use, so the impulse is 48.
		/// </summary>
		private int force = 32;
		private TemporalLocationNode node;
		private Actor victim;

		private void Awake() {
			base.Awake();
			behavior.name = "GoToBike";
			node = GetComponentInChildren<TemporalLocationNode>();
		}

		public IEnumerable<Interaction> GetInteractions(CharacterBase user)
		{
			// Calling GetNpc here logs an error on every query while no biker exists.
			if (isUsed || (!triggerRight.isTriggerEnter && !triggerLeft.isTriggerEnter) || GetNpc() == null)
			{
				return new List<Interaction>();
			}
			List<Interaction> list = new List<Interaction>();
			list.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, new GenericInteraction.InteractionActivationCallback(ActivateTrap), 0));
			return list;
		}

		private void ActivateTrap(GameObject activator, Interaction interaction)
		{
			if (isUsed || GetNpc() == null)
			{
				return;
			}
			SetUsed(activator);
			io.DestroyHud();
            AppController.instance.audio.Play(gameObject, AudioBank.AudioSample.Bike_Alarm, false);
			// Left is checked first, so with both triggers occupied the bike is pushed along
			// -forward.
			if (triggerLeft.isTriggerEnter) {
				rb.AddForce(-transform.forward * force * 1.5f, ForceMode.Impulse);
			}
			else if (triggerRight.isTriggerEnter) {
				rb.AddForce(transform.forward * force * 1.5f, ForceMode.Impulse);
			}
			// The node is registered before SetNpcBehavior locks it for the biker.
			Location.current.nodes.RegisterNode(node);
			SetNpcBehavior(GetNpc());
			StartCoroutine(ActivateAlarm());
		}

		private void SetNpcBehavior(ActorAi actorAi) {
			if (node == null || actorAi == null) {
				return;
			}
			if (!actorAi.owner.behaviour.name.Equals(behavior.name)) {
				actorAi.owner.blackboard.SetValue("DynamicNode", node);
				node.LockBy(EpisodeControllerCharacters.GetActor(actorAi.gameObject));
				actorAi.SetNewBehavior(behavior, true);
				// The achievement counts only when the behaviour is actually assigned, not when
				// the biker already runs it.
				if (AchievementController.Instance != null)
					AchievementController.Instance.ProcessAchievement(EClientGameState.BikerAlarm);
			}
		}

		private ActorAi GetNpc() {
			IEnumerable<CharacterBase> allCharacters = EpisodeController.instance.characters.GetAllCharacters();
			// Bikers are ordered by distance from the bike using cashedTransform, and this object
			// itself is excluded.
			CharacterBase characterBase = allCharacters.Where(c => c.gameObject.HasTag("BIKER")).OrderBy(c => Vector3.Distance(gameObject.transform.position, c.cashedTransform.position)).FirstOrDefault(c => c.gameObject != gameObject);
			if (characterBase == null) {
				Debug.LogError("Trap" + gameObject.name + " requires BIKER actor on level to work");
				return null;
			}
			return characterBase.GetComponent<ActorAi>();
		}

		/// <summary>
		/// With state true the headlights turn on for alarmTime seconds and then off.
		/// </summary>
		private IEnumerator ActivateAlarm( bool state = true) {
			foreach (GameObject item in headlights) {
				item.SetActive(state);
			}
			yield return new WaitForSeconds(alarmTime);
			foreach (GameObject item in headlights) {
				item.SetActive(!state);
			}
			AppController.instance.audio.StopAllObjAudio(gameObject, false, FMOD.Studio.STOP_MODE.IMMEDIATE);
		}

		public override void DisarmTrap() {
			base.DisarmTrap();
			if (isUsed) {
				Location.current.nodes.UnRegisterNode(node);
			}
		}
	}
}
