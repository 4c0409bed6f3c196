/*
 * Tells each AI near the agent that the target character attacked them, once enough characters
 * stand within a radius. It fails without sending anything when no target is set, the agent has no
 * actor, or the group is smaller than criticalNumber.
 */
using System.Linq;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Assets.Scripts;
using Assets.Scripts.CharacterControllers;
using Extensions;
using System;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Send ATTACK To Characters In Radius")]
    [Category("PartyHard2/Events")]
    public class SendAttackEventToGroup : ActionTask
    {
        public BBParameter<float> radius;
        public BBParameter<int> criticalNumber;
        public BBParameter<CharacterBase> target;
        private Actor actor;

        protected override void OnExecute()
        {
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
            if (target.value == null)
            {
                EndAction(false);
                return;
            }
            var targetList = EpisodeController.instance.characters.GetAllCharactersInRadius(agent.transform, radius.value);
            if (actor==null || targetList == null)
            {
                EndAction(false);
                return;
            }

            // criticalNumber is a minimum group size: with 3, a group of two fails and a group of
            // three goes on.
            if (targetList.Count() < criticalNumber.value)
            {
                EndAction(false);
                return;
            }

            foreach (var character in targetList)
            {
                // The agent is skipped so it never receives its own event; characters without an
                // ActorAi are passed over.
                if (character.gameObject == agent.gameObject)
                    continue;

                var ai = character.GetComponent<ActorAi>();
                if (ai != null)
                {
                    ai.SendAttackedEvent(target.value);
                }
            }
            Debug.Log("targetList.Count()" + targetList.Count().ToString());

            // With criticalNumber 3, a group of 7 or more also sets lethalDamage to 5 on the
            // weapon of the first character in the list.
            if (targetList.Count() > criticalNumber.value * 2)
            {
                targetList.First().GetComponent<GenericMeleeActorWeapone>().lethalDamage = 5;
            }

            EndAction();
        }
    }
}
