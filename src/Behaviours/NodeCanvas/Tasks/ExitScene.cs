/*
 * Removes the agent's actor from the game and publishes a FINISHED task-state message for it.
 * Anything the actor is carrying is handled first: a carried actor or player is processed as
 * arrested. The task fails, with nothing removed, if there is no actor or the carried object is
 * neither an actor nor a player.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Entities;
using Assets.Scripts.Entities;
using PigeonCoopToolkit.AllTheTags.Internal;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Exit Scene")]
    [Category("PartyHard2")]
    public class ExitScene : ActionTask
    {
        private Actor actor;

        protected override void OnExecute()
        {
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

            if (actor == null)
            {
                EndAction(false);
                return;
            }

            // The arrest is processed before the carrier is removed, so the carried character is
            // handled while the carrier still exists in the game.
            if (actor.carrier.CurrentLiftable != null)
            {
                Actor liftedActor = EpisodeControllerCharacters.GetActor(actor.carrier.CurrentLiftable.gameObject);
                PlayerCharacter liftedPlayer = actor.carrier.CurrentLiftable.GetComponent<PlayerCharacter>();

                if (liftedActor != null)
                {
                    EpisodeController.instance.characters.ProcessCharacterArrest(liftedActor);

                }
                else if (liftedPlayer != null)
                {
                    EpisodeController.instance.characters.ProcessCharacterArrest(liftedPlayer);
                }
                else
                {
                    // Returning here skips the removal and the message, leaving the actor in the
                    // game.
                    EndAction(false);
                    return;
                }

            }


            EpisodeController.instance.characters.RemoveFromGame(actor, true);

            Messenger.episode.Publish(new TaskStateMessage(actor, TaskProgressState.FINISHED));

            EndAction(true);
        }
    }
}
