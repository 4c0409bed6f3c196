/*
 * Removes the agent's own Actor from the running game through the episode character registry and
 * succeeds once that call returns. It fails at once when the agent carries no Actor component.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Assets.Scripts.CharacterControllers;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Remove Actor From Level")]
    [Category("PartyHard2")]
    public class RemoveActorFromLevel : ActionTask
    {
        protected override void OnExecute()
        {
            var actor = agent.GetComponent<Actor>();
            if (actor == null)
            {
                EndAction(false);
                return;
            }


            EpisodeController.instance.characters.RemoveFromGame(actor, false);
            EndAction(true);
        }

    }
}
