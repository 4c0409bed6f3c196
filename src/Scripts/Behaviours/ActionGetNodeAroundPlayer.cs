/*
 * Picks a location node for a cop agent to check, preferring nodes near the player suspect, and
 * writes it to the blackboard key targetLocationNode. OnInit looks up the suspect tagged PLAYER
 * once; if there is none, the task uses the nearest free unchecked node instead for its whole
 * lifetime. A chosen node is locked by the agent's actor and tagged CHECKED_BY_COP, so later runs
 * skip it. The task succeeds when a node was chosen and otherwise clears the key and fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Linq;
using same;
using System.Collections.Generic;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Get Node Around PLayer")]
	[Category("PartyHard2/Cop")]
    public class GetLocationNodeAroundPlayer : ActionTask
    {
        private CharacterBase suspectPlayer;
        private PlayerCharacter suspectPlayerCharComp;

        public bool blockNodes;

        LocationNode node;

        /// <summary>
        /// Set only by OnInit; once true, every execution takes GetUncheckedNode instead of the
        /// player search.
        /// </summary>
        private bool error;

        float curRadius;
        private float defRadius = 15f;

		protected override string OnInit()
		{
            base.OnInit();

            suspectPlayer = EpisodeController.instance.characters.GetAllSuspects().Where(s => s.gameObject.HasTag("PLAYER")).FirstOrDefault();

            if (suspectPlayer == null)
            {
                Debug.LogError("GetLocationNodeAroundPlayer player suspect not found");
                error = true;
                return null;
            }

            suspectPlayerCharComp = suspectPlayer.GetComponent<PlayerCharacter>();
           
            return null;
        }


		protected override void OnExecute()
		{
            if (error)
            {
                GetUncheckedNode();
            }
            else
            {
                GetNodeAroundPlayer();
            }
        }

        private void GetNodeAroundPlayer()
        {
            // The radius is reset to defRadius each run, so the candidates are the nodes within 15
            // units of the player.
            curRadius = defRadius;

            CalculateNewSearchRadius();

            var nodes = Location.current.nodes.GetNodesInRadius(suspectPlayer.transform.position, curRadius);
            Debug.Log("nodes" + nodes.Count() + " " + curRadius);

            // First preference is cop-fraction nodes not yet checked; these are taken even when
            // tagged LOCKED, unlike in the second search below.
            IEnumerable<LocationNode> copNodes = nodes.Where(t1 => t1.fraction == ActorFraction.COP);
            Debug.Log("cop nodes count" + copNodes.Count() + " " + curRadius);

            LocationNode copNode = copNodes.FirstOrDefault(n => !n.gameObject.HasTag("CHECKED_BY_COP"));

            if (copNode != null)
            {
                copNode.LockBy(EpisodeControllerCharacters.GetActor(agent.gameObject));

                copNode.gameObject.AddTag("CHECKED_BY_COP");
                blackboard.SetValue("targetLocationNode", copNode);

                EndAction(true);
            }
            else
            {
                // Second preference is any node in the radius that is neither checked nor tagged
                // LOCKED.
                copNode = nodes.FirstOrDefault(n => !n.gameObject.HasTag("CHECKED_BY_COP") && !n.gameObject.HasTag("LOCKED"));
                if (copNode != null)
                {
                    copNode.LockBy(EpisodeControllerCharacters.GetActor(agent.gameObject));
                    copNode.gameObject.AddTag("CHECKED_BY_COP");
                    blackboard.SetValue("targetLocationNode", copNode);
                    EndAction(true);
                }
                else
                {
                    blackboard.SetValue("targetLocationNode", null);
                    EndAction(false);
                }
            } 

            // Resets the player's accumulated input magnitude whatever the outcome;
            // suspectPlayerCharComp is dereferenced here without a check, so the player must carry
            // a PlayerCharacter.
            suspectPlayerCharComp.movement.ClearSumInputVectorMagnitude();
        }

        private void CalculateNewSearchRadius()
        {
        }

        private void GetUncheckedNode()
        {
            // blockNodes switches the pool from GENERIC to BLOCKED_ZONE nodes; sorting by distance
            // to the agent makes FirstOrDefault yield the closest unchecked node.
            var allNodes = Location.current.nodes.GetAllFreeNodesOfType(!blockNodes ? LocationNodeType.GENERIC : LocationNodeType.BLOCKED_ZONE).OrderBy(n => Vector3.Distance(n.transform.position, agent.transform.position));
            node = allNodes.FirstOrDefault(n => !n.gameObject.HasTag("CHECKED_BY_COP"));

            if (node != null)
            {
                node.LockBy(EpisodeControllerCharacters.GetActor(agent.gameObject));

                node.gameObject.AddTag("CHECKED_BY_COP");
                blackboard.SetValue("targetLocationNode", node);

                EndAction(true);
            }
            else
            {
                blackboard.SetValue("targetLocationNode", null);
                EndAction(false);
            }
        }
    }
}
