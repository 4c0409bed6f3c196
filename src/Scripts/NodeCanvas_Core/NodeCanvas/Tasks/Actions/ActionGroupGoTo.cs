/*
 * Sends each participating agent to a free node carrying a given tag and finishes only when every
 * agent registered with that tag reports arrival. The agents share one static list, so separate
 * task instances with the same tag see each other. OnExecute adds the agent, IsGroupArrived checks
 * every entry with the tag, and OnStop unlocks the node and removes the agent again.
 */
using System.Collections.Generic;
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Linq;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Group Go To")]
	[Category("PartyHard2/Character")] 
	public class GroupGoTo : ActionTask
    {
        public BBParameter<string> tag;
        public BBParameter<ActorMovement.ActorMovementSpeed> speed;

        private Actor actor;
        private bool ready;
        /// <summary>
        /// Shared by all instances of this task; an entry stays until its owner's OnStop runs.
        /// </summary>
        private static List<GroupCharacter> group;

        private LocationNode node;

        public struct GroupCharacter {
            public CharacterBase character;
            public string tag;
        }

		protected override void OnExecute()
		{
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject); 
            if (group == null) {
                group = new List<GroupCharacter>();
            }

            // Takes the first free node tagged with the group tag; locking it afterwards makes the
            // next group member get a different node.
            node = Location.current.nodes.GetAllFreeNodes().FirstOrDefault(n => n.gameObject.HasTag(tag.value));

            if (node == null)
            {
                EndAction(false);
                return;
            }

            node.LockBy(actor);

            AddCharacter();

            actor.movement.MoveTo(node.transform, speed.value);
           
		}

        protected override void OnUpdate()
        {
            if (IsGroupArrived())
            {
                EndAction();
            }

        }

        protected override void OnStop()
        {
            if (node != null)
            {
                node.Unlock();
            }
            RemoveCharacter();
        }

        void AddCharacter() {
            GroupCharacter character = new GroupCharacter();
            character.character = actor;
            character.tag = tag.value;
            group.Add(character);
        }

        void RemoveCharacter() {
            for (int i = 0; i < group.Count; i++) {
                if(group[i].character == actor) {
                    group.Remove(group[i]);
                }
            }
        }

        bool IsGroupArrived() {
            int allInstanceCounter = 0;
            int arrivedInstance = 0;
            // Only entries with this task's tag count: with three members and two arrived, the
            // result is false, and with all three arrived it is true.
            for (int i = 0; i < group.Count; i++) {
                var item = group[i];
                //only tagged
                if (!item.tag.Equals(tag.value)) continue;

                allInstanceCounter++;

                // Arrival is read from each member's own ActorMovement component.
                if (group[i].character.GetComponent<ActorMovement>().IsArrived()) {
                    arrivedInstance++;
                }
            }

            return allInstanceCounter == arrivedInstance;
        }
    }
}
