/*
 * Claims the free location node closest to the agent that no cop has checked yet: it locks the
 * node to the agent's actor, tags it CHECKED_BY_COP and stores it under targetLocationNode. When
 * every candidate is already checked, it clears the key and fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Linq;
using same;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Get Nearest Unchecked Spot")]
	[Category("PartyHard2/Cop")]
	public class GetNearestUncheckedSpot : ActionTask
    {
        public bool blockNodes;

        LocationNode node;

		protected override void OnExecute()
		{
            // blockNodes selects BLOCKED_ZONE nodes instead of GENERIC ones; only free nodes are
            // considered, sorted by distance to the agent.
            var allNodes = Location.current.nodes.GetAllFreeNodesOfType(!blockNodes ? LocationNodeType.GENERIC : LocationNodeType.BLOCKED_ZONE).OrderBy(n => Vector3.Distance(n.transform.position, agent.transform.position));
             node = allNodes.FirstOrDefault(n => !n.gameObject.HasTag("CHECKED_BY_COP"));

            if (node != null) {
                node.LockBy(EpisodeControllerCharacters.GetActor(agent.gameObject));

                // The tag stays on the node, so the next run of this task moves on to the next
                // nearest unchecked node.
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
