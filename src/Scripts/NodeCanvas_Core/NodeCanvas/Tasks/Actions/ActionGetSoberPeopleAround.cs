/*
 * Finds a character within the agent's sight radius, other than the agent itself and not tagged
 * BOUNCER, and stores its actor under pushTarget. The task fails if the agent has no actor or
 * nobody qualifies.
 */
using ParadoxNotion.Design;
using UnityEngine;
using System.Linq;
using Extensions;
using NodeCanvas.Framework;
using same;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Get Sober People Around Character")]
	[Category("PartyHard2/Selector")]
	public class GetSoberPeopleAround : ActionTask
    {
        Actor actor;

		protected override void OnExecute()
		{
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
            if (actor == null)
            {
                EndAction(false);
                return;
            }

            // The first match in the order GetAllCharactersInRadius returns is taken, not the
            // nearest one.
            CharacterBase charToPush = EpisodeController.instance.characters.GetAllCharactersInRadius(actor.transform, actor.sensor.sightRadius).
                                                                             Where(a=>a != actor && !a.gameObject.HasTag("BOUNCER")).FirstOrDefault();
            if (charToPush == null)
            {
                EndAction(false);
                return;
            }

            // The target's Actor, not its CharacterBase, is stored; it is resolved from the
            // target's game object.
            blackboard.SetValue("pushTarget", EpisodeControllerCharacters.GetActor(charToPush.gameObject));


            EndAction(true);
        }
    }
}
