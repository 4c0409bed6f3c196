/*
 * Tells the episode controller to process the player character's arrest and then ends with
 * success. Before that, it looks up the agent's actor and calls EndAction(false) if none is found.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Entities;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Fail Game Message")]
    [Category("PartyHard2")]
    public class FailGameMessage : ActionTask
    {
        private Actor actor;

        protected override void OnExecute()
        {
           

            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

            if (actor == null)
            {
                EndAction(false);
            }

            EpisodeController.instance.ProcessPlayerCharacterArrest();

            EndAction(true);
        }
    }
}
