/*
 * Halts a character's movement or, when IsPlayer is set, turns off game input instead. In
 * non-player mode the actor comes from the target or the agent, and the action fails if that actor
 * has no movement.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Object = UnityEngine.Object;
using Assets.Scripts.Game_Logic;
using NodeCanvas.StateMachines;
using Assets.Scripts.UI;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Stop Movement")]
	[Category("PartyHard2/Location Nodes")]
	public class StopMovement : ActionTask
	{
		public BBParameter<CharacterBase> target;
		private Actor actor;
		public bool IsPlayer;
		protected override void OnExecute()
		{
			if (!IsPlayer)
			{
				if (target.isNull || target.isNone)
				{
					actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
				}
				else
				{
					actor = EpisodeControllerCharacters.GetActor(target.value.gameObject);
				}
				if (actor.movement == null)
				{
					EndAction(false);
					return;
				}
				actor.movement.Stop();
				EndAction();
				return;
			}
			// Player mode does not touch any actor; it only disables input.
			AppController.instance.input.SetGameInputEnabled(false);
			EndAction();
			EndAction();
		}
	}
}
