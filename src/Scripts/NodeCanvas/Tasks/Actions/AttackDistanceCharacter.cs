/*
 * Fires attack 0 at the target once and succeeds straight away, without moving, checking distance
 * or waiting for a hit; it fails only when the target parameter is unset.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Assets.Scripts.TwitchControllers;
using Ui;


namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2/Character")]
    [Name("Attack Distance Character")]
    public class AttackDistanceCharacter : ActionTask
    {

        public BBParameter<CharacterBase> attackTarget;
        Actor actor;
        protected override void OnExecute()
        {
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
            if (attackTarget.isNull)
            {
                EndAction(false);
                return;
            }
             actor.attack.Attack(0, attackTarget.value.gameObject);
            EndAction(true);
        }

        
    }
}
