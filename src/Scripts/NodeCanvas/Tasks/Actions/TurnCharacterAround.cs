/*
 * Turns the agent's actor left, right, the other way, or towards the target character, depending
 * on direction. Nothing turns while the actor's sensor is noticing, yet the action still succeeds.
 * Only an agent without a registered actor fails.
 */
using Assets.Scripts.Characters.CharacterActor.Ai;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.StateMachines;
using Assets.Scripts.Characters;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Turn Character Around")]
	[Category("PartyHard2/Cop")]
	public class TurnCharacterAround : ActionTask
	{
		public enum ActorDirection
		{
			SWITCH,
			LEFT,
			RIGHT,
			LOOKTARGET
		}
		public BBParameter<CharacterBase> target;
		public ActorDirection direction;
		protected override void OnExecute()
		{
			Actor actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
			if (actor == null)
			{
				EndAction(false);
				return;
			}
			if (!actor.sensor.noticing)
			{
				if (direction == ActorDirection.SWITCH)
				{
					actor.movement.Flip();
				}
				if (direction == ActorDirection.LEFT)
				{
					actor.movement.LookLeft();
				}
				if (direction == ActorDirection.RIGHT)
				{
					actor.movement.LookRight();
				}
				// LOOKTARGET with no target value leaves the facing unchanged.
				if (direction == ActorDirection.LOOKTARGET && target != null && target.value != null)
				{
					actor.movement.LookAt(target.value.transform.position);
				}
			}
			EndAction(true);
		}
	}
}
