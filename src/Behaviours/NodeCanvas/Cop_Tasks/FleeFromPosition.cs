/*
 * Makes the actor flee at FAST_RUN to a flee node picked according to where the disturbance came
 * from. It plays a male or female shocked sound and logs a panic action for the actor's Twitch
 * user when a Twitch controller exists. The task succeeds after a random time between minFleeTime
 * and maxFleeTime, whether or not the actor has arrived. It fails at start if the agent has no
 * actor.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using PigeonCoopToolkit.AllTheTags.Internal;
using Assets.Scripts.TwitchControllers;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Flee From Position")]
    [Category("PartyHard2")]
    public class FleeFromPosition : ActionTask
    {

        private Actor actor;
        private float timeToFlee;

        public float maxFleeTime = 5;
        public float minFleeTime = 1;

        protected override void OnExecute()
        {

            // Picked once per run; with the defaults 1 and 5 the actor might flee for 3.2 seconds
            // before the task succeeds.
            timeToFlee = UnityEngine.Random.Range(minFleeTime, maxFleeTime);

            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

            if(actor == null)
            {
                EndAction(false);
                return;
            }

            #region Twitch_Action
            if(TwitchController.Instance != null)
            {
                TwitchController.Instance.AddTwitchAction(actor.TwitchUserID, TwitchAction.TwitchActionE.Panic); 
            }
            #endregion
            // GET WORLD POS OF SOURCE
            // GET NODE TO FLEE TO
            Vector3 srcPos = actor.ai.GetSourceDir();
            LocationNode node = new LocationNode();
            
            // A zero vector means no source direction is known, so the else branch only prefers
            // nodes that are out of sight.
            if(srcPos != Vector3.zero)
            {
                List<LocationNode> allNodes = Location.current.nodes.GetNodesToFlee().ToList();
                List<LocationNode> n = allNodes;

                // dif points from the agent toward the source. A positive x means the source lies
                // toward +x, so only nodes at a smaller x and farther than sightRadius are kept.
                Vector3 dif = (srcPos - agent.transform.position).normalized;
                if (dif.x > 0)
                {
                    n = allNodes.Where(candidate => candidate.transform.position.x < agent.transform.position.x && Vector3.Distance(agent.transform.position, candidate.transform.position) > actor.sensor.sightRadius).ToList();
                }
                else
                {
                    n = allNodes.Where(candidate => candidate.transform.position.x > agent.transform.position.x && Vector3.Distance(agent.transform.position, candidate.transform.position) > actor.sensor.sightRadius).ToList();
                }

                // This filter narrows the x-filtered list, so a node must be on the far side on
                // both axes. For example, a source toward +x and +z keeps only nodes with both
                // lower x and lower z than the agent.
                if (dif.z > 0)
                {
                    n = n.Where(candidate => candidate.transform.position.z < agent.transform.position.z && Vector3.Distance(agent.transform.position, candidate.transform.position) > actor.sensor.sightRadius).ToList();
                }
                else
                {
                    n = n.Where(candidate => candidate.transform.position.z > agent.transform.position.z && Vector3.Distance(agent.transform.position, candidate.transform.position) > actor.sensor.sightRadius).ToList();
                }

                // When no node passes both filters, the choice falls back to every flee node,
                // ignoring direction and distance.
                if(n.Count <= 0)
                {
                    node = allNodes[UnityEngine.Random.Range(0, allNodes.Count() - 1)];
                }
                else
                {
                    node = n[UnityEngine.Random.Range(0, n.Count() - 1)];
                }
            }
            else
            {
                // Nodes beyond sight radius are preferred; if there are none, every flee node is
                // allowed.
                List<LocationNode> n = Location.current.nodes.GetNodesToFlee().Where(candidate => Vector3.Distance(agent.transform.position, candidate.transform.position) > actor.sensor.sightRadius).ToList();
                if (n.Count <= 0)
                {
                    n = Location.current.nodes.GetNodesToFlee().ToList();
                }
                node = n[UnityEngine.Random.Range(0, n.Count() - 1)];
            }


            // MOVE TO NODE
            actor.movement.MoveTo(node.transform, ActorMovement.ActorMovementSpeed.FAST_RUN);

            // MOVE SOUND
            if (agent.gameObject.HasTag("MALE"))
            {
                AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Male_Shocked, agent.transform.position);
            }
            else
            {
                AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Female_Shocked, agent.transform.position);
            }
        }

        protected override void OnUpdate()
        {
            // Ends on time alone; the move issued in OnExecute is not stopped here.
            if (elapsedTime >= timeToFlee)
            {
                EndAction(true);
            }
        }
    }

}
