/*
 * Shows a sightline on the agent's actor hud towards the target's game object. When the target
 * parameter is null, the action fails without drawing anything.
 */
using Assets.Scripts.Game_Logic.CharacterParams;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.StateMachines;
namespace NodeCanvas.Tasks.Actions
{
	[Name("Show Sight Line")]
	[Category("PartyHard2/")]
	public class ShowSightLine : ActionTask
	{
		public BBParameter<CharacterBase> target;

		protected override void OnExecute()
		{
            if(!target.isNull)
            {
                Actor actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

                actor.hud.ShowSightline(target.value.gameObject);
                EndAction(true);
                return;
            }

            EndAction(false);
		}
	}
}
