/*
 * Makes the agent perform one scripted melee swing at a target without moving toward it. OnExecute
 * replaces every weapon-hit handler with OnAttackHit and swings at once. Damage lands either
 * immediately or, with waitForTrigger, in the hit callback when the target is within
 * distanceToDamage. The hit callback ends the task with success, and OnUpdate fails it if no hit
 * arrives within 3 seconds.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;

using Ui;
using Rewired.Utils.Platforms.Windows;
namespace NodeCanvas.Tasks.Actions
{

    [Category("PartyHard2/Character")]
    [Name("Attack Character Scripted")]
    public class AttackCharacterScripted : ActionTask
    {

        public BBParameter<CharacterBase> attackTarget;
        public BBParameter<int> attackId = 0;
        public bool waitForTrigger;
        public bool slowTargetOnImpact = true;
        /// <summary>
        /// Distance limit for slowing a player target, sending the attacked event and dealing
        /// delayed damage.
        /// </summary>
        public float distanceToDamage = 100;
        public float damage = 5;



        private Actor actor;
        private ActorAi targetAi;
        private PlayerCharacter playerCharacter;
        private bool attackEventSent;
        private bool canAttack;

        bool revealingHideout;
        Interactables.Hideouts.HideoutInteractable hideout;
        private float safeCancel;

        protected override void OnExecute()
        {
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
            if (attackTarget.isNull || attackTarget.value == null)
            {
                EndAction(false);
                return;
            }             
    
            playerCharacter = attackTarget.value.GetComponent<PlayerCharacter>();
            targetAi = attackTarget.value.gameObject.GetComponent<ActorAi>();

            if (attackTarget.value.gameObject == agent.gameObject)
            {
                EndAction(false);
                return;
            }
            // Assigning null drops every earlier subscriber, so only this task reacts to the next
            // weapon hit.
            actor.attack.onWeaponHit = null;
            actor.attack.onWeaponHit += OnAttackHit;
            canAttack = true;
            safeCancel = 0;

            Attack();
        }

        private void Attack()
        {
            // The task fails at once if the attacker is carrying something, is unconscious, dead
            // or dying, or has lost its target.
            if (actor.carrier.CurrentLiftable != null || actor.health.IsUnconcious() || attackTarget.value == null || actor.health.dead || actor.health.dying)
            {
                EndAction(false);
                return;
            }
            var distance = Vector3.Distance(agent.transform.position, attackTarget.value.transform.position);
            if (distance < distanceToDamage)
            {
                if (playerCharacter != null&& slowTargetOnImpact) playerCharacter.movement.SlowDown(1);
                if (targetAi != null && !attackEventSent)
                {
                    targetAi.SendAttackedEvent(agent.gameObject.GetComponent<CharacterBase>());
                    attackEventSent = true;

                }
            }

            AttackTarget();
        }

        /// <summary>
        /// safeCancel counts seconds while a swing is pending; after more than 3 without a hit, the
        /// flags are reset and the task fails.
        /// </summary>
        protected override void OnUpdate() {
            if (!canAttack) { 
                 safeCancel += UnityEngine.Time.deltaTime;
                if (safeCancel > 3) { 
                attackEventSent = false;
                canAttack = true;
                safeCancel = 0;
                    EndAction(false);
                }
            }
        }

        private void AttackTarget()
        {
            if (!canAttack) return;
            canAttack = false;
            // Without waitForTrigger, damage is applied at the swing regardless of distance.
            if (waitForTrigger == false  )
            {
                attackTarget.value.health.ReceiveDamage(damage, DamageType.PHYSICAL, false);

            }
            if (Assets.Scripts.TwitchControllers.TwitchController.Instance != null)
            {
                if (AllTheTags.HasTag(attackTarget.value.gameObject, "PLAYER"))
                {
                    Assets.Scripts.TwitchControllers.TwitchController.Instance.AddTwitchAction(actor.TwitchUserID, Assets.Scripts.TwitchControllers.TwitchAction.TwitchActionE.AttackPlayer);
                }
                else
                {
                    Assets.Scripts.TwitchControllers.TwitchController.Instance.AddTwitchAction(actor.TwitchUserID, Assets.Scripts.TwitchControllers.TwitchAction.TwitchActionE.Attack);

                }
            }
            // DistanceTestCondition is handed to the attack component as a callback together with
            // the swing.
            actor.attack.Attack(attackId.value, attackTarget.value.gameObject, DistanceTestCondition);
        }

        /// <summary>
        /// Returns true when the target is nearer than distanceToDamage; for example, at 1.5 units
        /// with a limit of 2 it passes.
        /// </summary>
        private bool DistanceTestCondition() {
            var distance = Vector3.Distance(agent.transform.position, attackTarget.value.transform.position);
            return distance < distanceToDamage;
        }
        private void OnAttackHit()
        {
            var distance = Vector3.Distance(agent.transform.position, attackTarget.value.transform.position);
            if (waitForTrigger&&distance<=distanceToDamage)
            {
                // Delayed damage is skipped if the attacker itself was knocked out, died or
                // started dying before the hit.
                if (!actor.health.IsUnconcious() && !actor.health.dead && !actor.health.dying)
                {
                    attackTarget.value.health.ReceiveDamage(damage, DamageType.PHYSICAL, false);

                }

            }
            attackEventSent = false;
            canAttack = true;
            // Every hit callback ends the task with success, whether or not it dealt damage.
            EndAction(true);

        }
    }
}
