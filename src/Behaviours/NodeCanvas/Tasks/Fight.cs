/*
 * Sets up paired fights among agents that share a tag. Each task frees the agent's previous
 * location node, locks the first free GENERIC node carrying the tag and registers the agent in a
 * static list shared by every Fight task. It then sends the agent to that node. When every
 * registered fighter with the same tag has arrived, the agent takes the first unlocked other
 * member as its targetCharacter and succeeds. OnStop unlocks the node, unregisters the agent and
 * clears readyToFight.
 */
using NodeCanvas.Framework;
using Assets.Scripts.Entities;
using System.Collections.Generic;
using System.Linq;
using ParadoxNotion.Design;
using UnityEngine;
using PigeonCoopToolkit.AllTheTags.Internal;

namespace NodeCanvas.Tasks.Actions {
    [Name("Fight")]
    [Category("PartyHard2/Character")]
    public class Fight : ActionTask
    {

        /// <summary>
        /// One registered combatant. tag names its group, and locked marks that another fighter has
        /// already chosen it as a target.
        /// </summary>
        public class Fighter
        {
            public CharacterBase fighter;
            public string tag;
            public bool locked;
        }

        public BBParameter<string> tag;
        public BBParameter<ActorMovement.ActorMovementSpeed> speed;

        private Actor actor;
        private bool ready = false;
        private LocationNode node;

        /// <summary>
        /// Static, so all running Fight tasks see the same list; it is created on first use and
        /// entries leave only through RemoveFighter.
        /// </summary>
        private static List<Fighter> fighters;
        
        protected override void OnExecute()
        {
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
            actor.ai.readyToFight = false;

            if (fighters == null)
            {
                fighters = new List<Fighter>();
            }

            // Runs before the new node is searched, so the node the blackboard held is unlocked
            // and the old move stopped first.
            ClearCurrentLocationNode();

            node = Location.current.nodes.GetAllFreeNodesOfType(LocationNodeType.GENERIC)
                .FirstOrDefault(n => n.gameObject.HasTag(tag.value));

            if (node == null)
            {
                EndAction(false);
                return;
            }
            
            // Locking the node keeps other fighters' free-node search from picking the same spot.
            node.LockBy(actor, false);

            AddFighter();

            actor.movement.MoveTo(node.transform, speed.value);
        }

        private void ClearCurrentLocationNode()
        {
            LocationNode currentNode = blackboard.GetValue<LocationNode>("targetLocationNode");

            if (currentNode != null)
            {
                currentNode.Unlock();
            }

            actor.movement.Stop();
        }

        protected override void OnUpdate()
        {

            if (actor.movement.IsArrived())
            {
                actor.ai.readyToFight = true;
            }

            // This agent counts toward its own group, so the group is ready only once it has
            // arrived too.
            if (FightersReady())
            {
                SelectTarget();
                EndAction();
            }
        }

        protected override void OnStop()
        {
            if (node != null)
            {
                node.Unlock();
            }

            RemoveFighter();
            actor.ai.readyToFight = false;
        }

        private void AddFighter()
        {
            Fighter f = new Fighter();

            f.fighter = actor;
            f.tag = tag.value;
            f.locked = false;

            fighters.Add(f);
        }

        private void RemoveFighter()
        {
            for (int i = 0; i < fighters.Count; i++)
            {
                if (fighters[i].fighter == actor)
                {
                    fighters.Remove(fighters[i]);
                }
            }
        }

        private bool FightersReady()
        {
            int totalInGroup = 0;
            int readyInGroup = 0;

            for (int i = 0; i < fighters.Count; i++)
            {
                if (!fighters[i].tag.Equals(tag.value))
                {
                    continue;
                }

                totalInGroup++;

                // Arrival is read from each fighter's ActorMovement directly, not from its
                // readyToFight flag.
                if (fighters[i].fighter.GetComponent<ActorMovement>().IsArrived())
                {
                    readyInGroup++;
                }
            }

            // Example: three fighters tagged "A" with two arrived gives 3 against 2, so the group
            // waits.
            return totalInGroup == readyInGroup;
        }

        

        /// <summary>
        /// Example with [X, Y, Z] all tagged "A": X takes Y and locks it, and Y then takes X. Z
        /// finds both locked, sets no target, and still ends with success.
        /// </summary>
        private void SelectTarget()
        {

            for (int i = 0; i < fighters.Count; i++)
            {
                if (fighters[i].tag != tag.value || fighters[i].locked || fighters[i].fighter == actor)
                {
                    continue;
                }

                fighters[i].locked = true;
                blackboard.SetValue("targetCharacter", fighters[i].fighter);

                return;
            }

        }
    }

}
