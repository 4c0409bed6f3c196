/*
 * Reserves the free location node nearest the agent for the agent's actor and stores it as
 * targetLocationNode. It fails when no node is free.
 */
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;
using Logger = Assets.Scripts.Logger;
using System.Collections.Generic;
using Assets.Scripts.Locations;
using Assets.Scripts.CharacterControllers;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Select Flee Location Node")]
    [Category("PartyHard2/Location Nodes")]
    public class SelectFleeLocationNode : NodeCanvas.Framework.ActionTask
    {
        protected override void OnExecute()
        {
            FindAndReserveFleeNode(Location.current.nodes.GetAllFreeNodes().ToList());
        }

        private void FindAndReserveFleeNode(List<LocationNode> nodes)
        {
            if (nodes.Count > 0)
            {
                // Sorting by distance to the agent and taking the first element gives the nearest
                // node; the count check above keeps this index in range.
                var nearestNode = nodes.OrderBy(d => Vector3.Distance(d.transform.position, agent.transform.position)).ToList()[0];
                LockLocationNode(nearestNode);
                EndAction(true);
            }
            else
            {
                EndAction(false);
            }
        }

        /// <summary>
        /// The lock and the blackboard write happen only for an agent with a registered actor;
        /// otherwise the node stays unlocked and the action is ended as failed.
        /// </summary>
        private void LockLocationNode(LocationNode node)
        {
            var character = EpisodeControllerCharacters.GetActor(agent.gameObject);
            if (character != null)
            {
                node.LockBy(character);
                blackboard.SetValue("targetLocationNode", node);
            }
            else
            {
                EndAction(false);
            }
        }
    }
}
