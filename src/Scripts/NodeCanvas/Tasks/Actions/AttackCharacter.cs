/*
 * Makes an actor chase and melee a target character over several frames. OnExecute resolves the
 * attacker and the target's AI and health, and subscribes OnAttackHit to the weapon-hit event.
 * Each frame OnUpdate takes one of three paths: digging a hidden target out of its hideout,
 * stopping the vehicle the target drives, or running at the target and swinging. A swing clears
 * canAttack and only the hit callback sets it again, so one attack is in flight at a time. The
 * task succeeds after one swing, or, with untilKnocked, once the target is unconscious.
 */
using System;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Linq;
using Assets.Scripts.TwitchControllers;
using Ui;


namespace NodeCanvas.Tasks.Actions
{

    [Category("PartyHard2/Character")]
    [Name("Attack Character")]
    public class AttackCharacter : ActionTask
    {

        public BBParameter<CharacterBase> attackTarget;
        public BBParameter<int> attackId = 0;
        /// <summary>
        /// When true the task keeps swinging until the target's health reports unconscious, instead
        /// of ending after the first swing.
        /// </summary>
        public BBParameter<bool> untilKnocked = false;
        public bool untilPicked;
        /// <summary>
        /// Probability from 0 to 1 of dealing the 5-point physical kill damage. A value of 0
        /// disables it, and 1 always passes because Random.value never exceeds 1.
        /// </summary>
        public float killChance;
        public bool consciousKill;
        public bool askForAttack;
        public bool incAiTick;
        /// <summary>
        /// Moves the kill roll from the moment of the swing to the weapon-hit callback.
        /// </summary>
        public bool waitForTrigger;

        private Actor actor;
        private CharacterHealth targetHealth;
        private ActorAi targetAi;
        private float attackRange;
        private PlayerCharacter playerCharacter;
        private bool attackEventSent;
        private bool canAttack;
        bool revealingHideout;
        Interactables.Hideouts.HideoutInteractable hideout;
        /// <summary>
        /// Reused buffer for the overlap query, so at most 200 colliders are reported per check.
        /// </summary>
        private Collider[] colliderCache = new Collider[200];
        bool isCop;
        protected override void OnExecute()
        {
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
            isCop = AllTheTags.HasTag(actor.gameObject, "POLICE");
            if (attackTarget.isNull)
            {
                EndAction(false);
                return;
            }

            if (askForAttack)
            {
                actor = EpisodeControllerCharacters.GetActor(attackTarget.value.gameObject);
                attackTarget = EpisodeControllerCharacters.GetActor(actor.gameObject);

            }

            if (EpisodeController.instance.characters.IsPlayer(attackTarget.value.gameObject))
            {
                playerCharacter = attackTarget.value.GetComponent<PlayerCharacter>();
            }
            bool playerTarget = EpisodeController.instance.characters.IsPlayer(attackTarget.value.gameObject);
            // Player characters are handled without an actor AI: targetAi stays null, health comes
            // from the component, and later code skips the AI events.
            if (!playerTarget)
            {
                
                targetAi = EpisodeControllerCharacters.GetActor(attackTarget.value.gameObject).ai;

                 targetHealth = EpisodeControllerCharacters.GetActor(attackTarget.value.gameObject).health;

            }
            else
            {
                
                 targetAi = null;
                 targetHealth = attackTarget.value.gameObject.GetComponent<CharacterHealth>();

            }

            if (attackTarget.value.gameObject == agent.gameObject)
            {
                EndAction(false);
                return;
            }

            if (incAiTick) { actor.ai.IncreaseAiTick(); }

            attackRange = actor.attack.AttackRange(attackId.value);
            // Removing the handler before adding it keeps a single subscription when the same task
            // executes again.
            actor.attack.onWeaponHit -= OnAttackHit;
            actor.attack.onWeaponHit += OnAttackHit;
            canAttack = true;

        }

        protected override void OnUpdate()
        {
            if (actor.health.IsDead()||attackTarget.value==null )
            {
                EndAction(false);
                return;
            }

            if (attackTarget.value.animations.isHidden)
            {
                AttackHideout(attackTarget.value);
            }
            else if (attackTarget.value.animations.isDriving)
            {
                AttackDriving(attackTarget.value);
            }
            else
            {
                actor.movement.MoveTo(attackTarget.value.transform, ActorMovement.ActorMovementSpeed.FAST_RUN);
                Attack();
            }

        }

        private void Attack()
        {
            if (actor.carrier.CurrentLiftable != null||actor.health.IsUnconcious()||attackTarget.value==null)
            {
                EndAction(false);
                return;
            }
            var distance =Vector3.Distance(agent.transform.position,attackTarget.value.transform.position);
            var playerTarget = EpisodeController.instance.characters.IsPlayer(attackTarget.value.gameObject);
            // Within 2.5 units the player target is slowed and an AI target is told it is being
            // attacked. Any carrier holding the target is also made to drop it.
            if (distance < 2.5f)
            {
                if (playerTarget&&playerCharacter!=null) playerCharacter.movement.SlowDown(1);
                if (targetAi != null&& !attackEventSent)
                {
                    targetAi.SendAttackedEvent(agent.gameObject.GetComponent<CharacterBase>());
                    attackEventSent = true;

                }
                CheckIfLiftedAndForceDrop();
            }

           

            // The swing starts at 80 percent of the weapon range; for example, a range of 3 swings
            // inside 2.4 units. Farther away, police attackers check whether the target is inside
            // a vehicle.
            if (distance < attackRange*0.8f)
            {
                AttackTarget();
                
            }
            else {
                CheckCopCarObstacle(attackTarget.value);
            }
        }
        private void CheckCopCarObstacle(CharacterBase target)
        {
            if (!isCop) return;
            var hitCount = Physics.OverlapSphereNonAlloc(agent.transform.position, 2f, colliderCache,
                524288);
            for (int i = 0; i < hitCount; i++)
            {
                UnityEngine.Debug.Log("colliderCache[i].gameObject.name"+ colliderCache[i].gameObject.name);

                // If a point half a unit below the target lies inside a collider's bounds, the
                // target counts as inside that object, and a transport there is jerked.
                var isInside= colliderCache[i].bounds.Contains(target.transform.position-new Vector3(0,0.5f,0));

                if (isInside) {

                    Debug.Log("target" + target.gameObject + " inside object");
                        var transport = colliderCache[i].gameObject.GetComponent<TransportMovement>();
                        if (transport != null) {
                            transport.Jerk();
                        } 
                }
                
                
            }
        }

        /// <summary>
        /// The first call picks the nearest hideout within 10 units of the target, walks there and
        /// shows a sightline. On arrival the actor swings, deals 5 physical damage to the hideout
        /// and clears revealingHideout, so the next frame searches again.
        /// </summary>
        private void AttackHideout(CharacterBase target) {

            if (!revealingHideout)
            {
                hideout = Interactables.Hideouts.HideoutInteractable.GetNearestHideout(target.transform.position, 10);
                if (hideout == null) return;
                revealingHideout = true;

               
                {

             
                    actor.movement.MoveTo(hideout.transform.position);
                    actor.hud.ShowSightline(hideout.gameObject);
                }
            }
            if (hideout != null && revealingHideout && actor.movement.IsArrived())
            {
                actor.attack.Attack(0, hideout.gameObject);
                hideout.ReceiveDamage(5f, DamageType.PHYSICAL);
                revealingHideout = false;
                

            }

        }

        /// <summary>
        /// Follows the driving target. When the target's parent carries a drive interaction and the
        /// target is within 5 units, that drive is stopped.
        /// </summary>
        private void AttackDriving(CharacterBase target)
        {
            actor.movement.MoveTo(target.transform.position);
            actor.hud.ShowSightline(target.gameObject);
            if (target.transform.parent == null) return;

            var vehicle = target.transform.parent.GetComponent<Interactables.Base.Interactions.InteractionDrive>();

         
            var distance = Vector3.Distance(agent.transform.position, attackTarget.value.transform.position);
            if (distance < 5f)
            {
                vehicle.StopDrive();

            }


        }

        /// <summary>
        /// Only a lifted target held by a carrier without the POLICE tag is freed: that carrier's
        /// AI panics and it drops the target.
        /// </summary>
        private void CheckIfLiftedAndForceDrop() {
            var liftable = attackTarget.value.GetComponent<Liftable>();

            if (liftable == null) return;
            if (!liftable.lifted) { return; }
            if ( liftable.ownerCarrier != null)
            {
                if (AllTheTags.HasTag(liftable.ownerCarrier.gameObject, "POLICE")) return;

                liftable.ownerCarrier.GetComponent<ActorAi>().SendPanicEvent();
                liftable.ownerCarrier.Drop();
            }
        }
        private void AttackTarget() {
            if (!canAttack) return;
            canAttack = false;

            // Without waitForTrigger the kill roll happens here, at the swing; for example,
            // killChance 0.25 kills when Random.value is 0.25 or lower.
            if (waitForTrigger == false && killChance > 0 && UnityEngine.Random.value <= killChance)
            {
                attackTarget.value.health.ReceiveDamage(5, DamageType.PHYSICAL, consciousKill);

            }
            if (TwitchController.Instance != null)
            {
                if (AllTheTags.HasTag(attackTarget.value.gameObject, "PLAYER"))
                {
                    TwitchController.Instance.AddTwitchAction(actor.TwitchUserID, TwitchAction.TwitchActionE.AttackPlayer);
                }
                else
                {
                    TwitchController.Instance.AddTwitchAction(actor.TwitchUserID, TwitchAction.TwitchActionE.Attack);

                }
            }
            actor.attack.Attack(attackId.value, attackTarget.value.gameObject);
            // The task ends unless untilKnocked is set and the target is still conscious. In that
            // case it keeps running and waits for OnAttackHit to re-arm canAttack.
            if (!untilKnocked.value 
                || targetHealth.IsUnconcious()) {
                
                if (targetAi != null)
                {
                    // Once the attack ends, an AI target's AI is stopped, and a police attacker
                    // also disables the target's AI component.
                    targetAi.StopAi();
                    if (isCop)
                    {
                        targetAi.DisableAiComponent();
                    }
                }
                if (untilKnocked.value)
                    Debug.Log("end action");
                EndAction(true);
            }
              
        }

        /// <summary>
        /// Weapon-hit callback: it re-arms the next swing and, with waitForTrigger, makes the kill
        /// roll now. A missing target only re-arms.
        /// </summary>
        private void OnAttackHit()
        {
            if (attackTarget.isNull || attackTarget.value == null)
            {
                attackEventSent = false;
                canAttack = true;				
                return;
            }
            var distance = Vector3.Distance(agent.transform.position, attackTarget.value.transform.position);
            if (waitForTrigger && killChance > 0 && UnityEngine.Random.value <= killChance)
            {
                attackTarget.value.health.ReceiveDamage(5, DamageType.PHYSICAL, consciousKill);

            }
            attackEventSent = false;
            canAttack = true;
        }
    }
}
