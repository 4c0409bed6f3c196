/*
 * Picks a free location node for the agent's actor, optionally reserves it, and stores it on the
 * blackboard. Candidates are the current location's free nodes of the chosen type. Without
 * forceSelect they are also restricted to the actor's fraction. Tag, distance and type-list
 * filters then narrow the set. The pick is random or nearest, and FindLocationNode releases any
 * node held in targetLocationNode before locking the new one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.CharacterControllers;
using Assets.Scripts.Locations;
using Extensions;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Select Location Node")]
    [Category("PartyHard2/Location Nodes")]
    public class SelectLocationNode : ActionTask
    {
        public BBParameter<LocationNodeType> type;
        public List<LocationNodeType> typeList = new List<LocationNodeType>();
        public BBParameter<string> tag;

        public string intoVar = string.Empty;
        public bool random;
        public bool forceSelect;
        public bool LockNode = true;
        public float distance;
        public bool checkForFarestNode = false;
        private Actor actor;


        protected override void OnExecute()
        {

            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
            if (actor == null)
            {
                EndAction(false);
                return;
            }


            // An empty variable name becomes targetLocationNode; the field keeps this value for
            // later runs of the same task.
            if (intoVar == string.Empty)
            {
                intoVar = "targetLocationNode";
            }
            IEnumerable<LocationNode> nodes;
            if (forceSelect)
            {
                nodes = Location.current.nodes.GetAllFreeNodesOfType(type.value);
            }
            else
            {
                nodes = Location.current.nodes.GetAllFreeNodesOfTypeAndFraction(type.value, actor.fraction);
            }
            if (!tag.isNull)
            {
                nodes = nodes.Where(n => AllTheTags.HasTag(n.gameObject, tag.value));
            }

            // A distance of 0 disables distance filtering; otherwise it is an upper bound, or a
            // lower bound with checkForFarestNode. With distance 10, nodes nearer than 10 units
            // are kept, or nodes farther than 10 units when the flag is set.
            if (!checkForFarestNode)
            {
                if (distance != 0)
                {
                    nodes = nodes.Where(n => Vector3.Distance(agent.transform.position, n.transform.position) < distance);
                }
            }
            else
            {
                if (distance != 0)
                {
                    nodes = nodes.Where(n => Vector3.Distance(agent.transform.position, n.transform.position) > distance);
                }
            }
            // typeList narrows the already type-filtered set further, so a node must satisfy both;
            // an empty list skips this step.
            if (typeList.Count > 0)
            {
                nodes = nodes.Where(n => typeList.Contains(n.nodeType));
            }

            if (!nodes.Any())
            {
                EndAction(false);
                return;
            }

            LocationNode node;

            if (random)
            {
                // The integer Random.Range excludes its upper bound, so the index runs from 0 to
                // Count-1.
                node = nodes.ToList()[Random.Range(0, nodes.Count())];
            }
            else
            {
                node = nodes.OrderBy(n => Vector3.Distance(agent.transform.position, n.transform.position)).FirstOrDefault();
            }

            FindLocationNode(node);
        }

        private void FindLocationNode(LocationNode node)
        {
            if (node != null)
            {
                // The node released here is always the one under the fixed name
                // targetLocationNode, whatever intoVar is set to.
                var reservedNode = blackboard.GetValue<LocationNode>("targetLocationNode");
                if (reservedNode != null)
                {
                    reservedNode.Unlock();
                    blackboard.SetValue("targetLocationNode", null);
                }
                if (LockNode)
                {
                    node.LockBy(EpisodeControllerCharacters.GetActor(agent.gameObject), forceSelect);
                }

                blackboard.SetValue(intoVar, node);
                EndAction(true);
            }
            else
            {
                // A null node ends in failure and clears intoVar; for SHOW nodes a log line is
                // also written.
                if (type.value == LocationNodeType.SHOW)
                {
                    Debug.Log("can't lock");
                }
                blackboard.SetValue(intoVar, null);
                EndAction(false);
            }
        }
    }
}
