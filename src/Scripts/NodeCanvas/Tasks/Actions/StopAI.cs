/*
 * Stops the actor resolved from the target character, or from the agent when the target is unset
 * or null. If no actor is registered for that object, the action fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Object = UnityEngine.Object;
using NodeCanvas.StateMachines;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Stop AI")]
	[Category("PartyHard2/Location Nodes")]
	public class StopAI : ActionTask
	{
		public BBParameter<CharacterBase> target;
		private Actor actorTarget;
		protected override void OnExecute()
		{
			if (target.isNone || target.isNone || target.value == null)
			{
				actorTarget = EpisodeControllerCharacters.GetActor(agent.gameObject);
			}
			else
			{
				actorTarget = EpisodeControllerCharacters.GetActor(target.value.gameObject);
			}
			if (actorTarget == null)
			{
				EndAction(false);
				return;
			}
			actorTarget.Stop();
			EndAction();
		}
	}
}
