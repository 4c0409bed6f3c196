/*
 * Turns one character's actor to face another object, resolving both ends from optional blackboard
 * parameters that fall back to the agent. The look target is the first player character when
 * lookTargetIsPlayer is set, otherwise the bound character, otherwise the agent itself. The actor
 * that turns is the bound target's actor, otherwise the agent's. The action fails if either end
 * cannot be resolved, and otherwise issues a single LookAt and succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{

    [Category("PartyHard2/Location Nodes")]
    [Name("Look At Target")]
    public class LookAtTarget : ActionTask
    {
        public BBParameter<CharacterBase> target;
        public BBParameter<CharacterBase> lookTarget;
        public bool lookTargetIsPlayer;

        private Actor actorTarget;
        private GameObject actorLookTarget;

        protected override void OnExecute()
        {
            if (lookTargetIsPlayer)
            {
                actorLookTarget = EpisodeController.instance.characters.GetPlayerCharacter(0).gameObject;
            }
            else if (lookTarget.isNull || lookTarget.isNone || lookTarget.value == null)
            {
                actorLookTarget = agent.gameObject;
            }
            else
            {
                actorLookTarget = lookTarget.value.gameObject;
            }

            if (target.isNull || target.isNone || target.value == null)
            {
                actorTarget = EpisodeControllerCharacters.GetActor(agent.gameObject);
            }
            else
            {
                actorTarget = EpisodeControllerCharacters.GetActor(target.value.gameObject);
            }

            // GetActor can return null for objects with no registered actor, which ends the action
            // as a failure here.
            if (actorTarget == null || actorLookTarget == null)
            {
                EndAction(false);
                return;
            }

            actorTarget.movement.LookAt(actorLookTarget.transform.position);
            EndAction();
        }
    }
}
