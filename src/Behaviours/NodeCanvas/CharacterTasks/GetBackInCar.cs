/*
 * Sends the actor back to an entrance of the transport it arrived in, choosing a drop-body
 * entrance when it is carrying something. Each frame it runs toward that entrance until it is
 * within 2 units. On arrival, a carried actor or player is arrested and dropped; an actor is
 * dropped through the entrance's door if there is one. With leave set, the actor then enters the
 * transport, and the task succeeds.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using AiAsset;
using Assets.Scripts.Entities;
using Assets.Scripts.Entities.Location;
using NodeCanvas.Tasks.Actions;
using Assets.Scripts.Lib.Transport;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Get Back To Transport")]
    [Category("PartyHard2/Emergencies")]
    public class GetBackInCar : ActionTask
    {
        public bool leave;
        private Actor actor;
        private TransportCharacterEntrance target;

        protected override void OnExecute()
        {
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
            if (actor == null || actor.sourceTransport == null)
            {
                Debug.Log("actor.sourceTransport == null");
                EndAction(false);
                return;
            }

            // The entrance type depends on whether something is being carried at the moment the
            // task starts.
            if (actor.carrier.CurrentLiftable != null)
            {
                target = actor.sourceTransport.actors.GetRandomEntranceType(TransportCharacterEntrance.EntranceTypeE.DropBody);
            }
            else
            {
                target = actor.sourceTransport.actors.GetRandomEntranceType(TransportCharacterEntrance.EntranceTypeE.All);
            }

            actor.movement.Resume();
        }

        protected override void OnUpdate()
        {
            // When no entrance was found, updates do nothing and the task keeps running until it
            // is stopped from outside.
            if(target == null)
            {
                return;
            }

            // Example: at 1.8 units from the entrance the arrival branch runs, and at 2.5 units
            // the actor keeps running.
            if (Vector3.Distance(agent.transform.position, target.transform.position) < 2f)
            {

                if (actor.carrier.CurrentLiftable != null)
                {
                    Debug.Log("CurrentLiftable not null");
                    // The actor lookup is tried before the PlayerCharacter component. A carried
                    // object that is neither an actor nor a player fails the task, with nothing
                    // dropped and no entry into the transport.
                    Actor liftedActor = EpisodeControllerCharacters.GetActor(actor.carrier.CurrentLiftable.gameObject);
                    PlayerCharacter liftedPlayer = actor.carrier.CurrentLiftable.GetComponent<PlayerCharacter>();

                    if (liftedActor != null)
                    {
                        // The door only opens for a carried actor; a carried player is dropped
                        // without opening it.
                        if(target.door != null)
                        {
                            target.door.Open("dropBody");
                            
                        }
                        EpisodeController.instance.characters.ProcessCharacterArrest(liftedActor);
                        actor.carrier.Drop();

                    }
                    else if (liftedPlayer != null)
                    {
                        EpisodeController.instance.characters.ProcessCharacterArrest(liftedPlayer);
                        actor.carrier.Drop();
                    }
                    else
                    {
                        Debug.LogError(" LIFTED NOTHING ");
                        EndAction(false);
                        return;
                    }



                }

                // Without leave the actor stays outside at the entrance, and the task still
                // succeeds.
                if (leave)
                {
                    actor.sourceTransport.actors.EnterTransport(actor, target);
                }

                EndAction(true);
            }
            else
            {
                // Issued again on every frame at RUN speed until the actor is within 2 units.
                actor.movement.MoveTo(target.transform, ActorMovement.ActorMovementSpeed.RUN);
            }

        }
    }
}
