/*
 * The bare-hand melee item. When its inventory interaction is requested, it picks the nearest
 * living actor in range that has a clear line from the owner. Using it plays an attack animation
 * whose hit callback damages that actor, or the nearest Destructable in a 2-unit sphere when there
 * is no actor. Three modes set the damage: ultimate runs random killing effects and alerts nearby
 * characters, isShock damages and knocks out weak targets, and the default deals plain damage.
 * Each actor hit also recharges the player's skill unless it is in progress, and may play an
 * AlienFx scenario.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ai;
using static Assets.Scripts.Audio.AudioBank;
using Assets.Scripts.Controllers.Connotations;
using Assets.Scripts.Extensions;
using Characters.Player;
using Integrations.AlienFx.Scenarios;
using Integrations.Twitch;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using UnityEngine;
using DG.Tweening;
using Interactables.Base;

namespace Interactables.Items
{
    public class HandItem : Item
    {
        
        public string attackContextHelp;
        
        private Ui.DynamicLocalizedString contextHelpDLString;


        
        /// <summary>
        /// OnHitTarget checks ultimate before isShock. damage applies only to targets whose
        /// maxHealth is 3 or less.
        /// </summary>
        public bool ultimate;
        public float damage;
        public bool isShock;

        
        private long avg;
        private int i;
        public float range = 4.0f;
        public float noiseScareRadius = 4.0f;

        
        /// <summary>
        /// Shared buffer for OverlapSphereNonAlloc. At most 50 colliders are seen per query, and
        /// any more are dropped.
        /// </summary>
        Collider[] colliderCache = new Collider[50];
        private float curDamage;
        private Actor _target;
        
        
        private PlayerCharacter _player;
        

        public override void Awake()
        {
            // The name and craft id are set before base.Awake runs, so they replace any values
            // from the inspector before the base setup.
            ItemName = "Hand";
            ItemCraftId = "pref_handItem";
            
            base.Awake();
            contextHelpDLString = new Ui.DynamicLocalizedString(attackContextHelp, Ui.LocalizationStrings.Category_Interactable);
        }
        
        
        void Use(GameObject activator, Interaction interaction, Actor target)
        {
            // Slot 0 of the owner's inventory is selected before the attack.
            owner.SelectItem(0);
            
            if (_player == null)
            {
                _player = activator.GetComponent<PlayerCharacter>();
            }
            // The attack is ignored while animations.isCached is set. GetInventoryUseInteraction
            // checks the same flag.
            if (_player.animations.isCached)
                return;
            _target = target;
            
            
            AppController.instance.audio.PlayOneShot(AudioSample.Swing);
            
            
            if (_target != null)
            {
                // Animation variant 0 is used when the target is in front of the player's sensor,
                // and 1 otherwise. The result is passed to OnHitTarget.
                _player.animations.PlayAttackAnimation(_player.sensor.IsInFront(_target.transform)?0:1, OnHitTarget);
            }
            else
            {
                _player.animations.PlayAttackAnimation(0, OnHit);
            }
        }
        
        private void OnHit(bool success)
        {
            // A failed animation hit does no damage.
            if(!success)
                return;
            List<Destructable> destructableObjects = GetDestructableObjects();

            if (destructableObjects.Count > 0)
            {
                // When several destructables are in range, only the one nearest the hand takes the
                // 10 physical damage.
                Destructable resultObject = destructableObjects.OrderBy(e => Vector3.Distance(transform.position, e.transform.position)).FirstOrDefault();

                resultObject.ReceiveDamage(10, DamageType.PHYSICAL, true);
            }
        }

        void MakeSuspAction(CharacterBase target)
        {
         
            // Finds the closest other living actor within 20 units that can see the player. It
            // learns of the player and flags a suspicious action only if it did not already know
            // the player.
            Actor owner = EpisodeController.instance.interactables.GetAllInteractableActorsInRange(transform.position, 20f).Where(a=>a!=target && !a.health.IsDead()&& a.sensor.CanSeeCharacter(_player)).OrderBy((ino) => Vector3.Distance(_player.transform.position, ino.transform.position)).FirstOrDefault();
            if (owner != null && !owner.ai.knowsPlayer)
            {
                owner.ai.knowsPlayer=true;
                owner.ai.sawSuspectAction = true;
            }
        }
        
        
        private void OnHitTarget(bool success)
        {
            if(!success)
                return;
            AppController.instance.audio.PlayOneShot(AudioSample.ElectroShocker);
            EpisodeController.instance.cameras.currentCamera.AddShake(0.3f);
	        _target.animations.ShowBloodStrike(1);
            if (ultimate)
            {
                if(_target==null)
                    return;
                if(_target.health==null)
                    return;
                if (_target.health.IsDead())
                    return;
                if(_target.health.immortal)
                    return;
                // Each else-if draws a fresh random number, so the chances chain: about 30% launch
                // upward, 0.7 × 0.3 = 21% push sideways, 0.49 × 0.3 ≈ 14.7% annihilate, and the
                // remaining ≈ 34.3% take 1000 fire damage.
                if (UnityEngine.Random.Range(0f, 1f) > 0.7f)
                    StartCoroutine(this.GoUp(transform.localPosition + new Vector3(0, 7, 0), 0.3f, _target.health,new Vector3(0,0.5f,0)));
                else if(UnityEngine.Random.Range(0f, 1f) > 0.7f)
                {
                    // The push goes away from the hand. If the hand's x is less than or equal to
                    // the target's, the target moves +0.5 per frame toward a point 7 units to the
                    // right of the hand.
                    var mod = transform.position.x <= _target.transform.position.x
                        ? new Vector3(0.5f, 0, 0)
                        : new Vector3(-0.5f, 0, 0);
                    var pos = transform.position.x <= _target.transform.position.x
                        ? transform.position + new Vector3(7, 0, 0)
                        : transform.position + new Vector3(-7, 0, 0);

                    StartCoroutine(this.GoSide(pos, 0.3f, _target.health,mod));
                }
                else if(UnityEngine.Random.Range(0f, 1f) > 0.7f)
                    _target.health.Anihilate();
                else
                    _target.health.ReceiveDamage(1000, DamageType.FIRE, true);

                // After any ultimate outcome, a nearby witness may learn of the player and
                // characters within 10 units are alerted. The early returns above skip this.
                MakeSuspAction(_player);
                EpisodeController.instance.characters.AlertAllCharactersAroundPoint(cashedTransform, 10f);
            }
            else if (isShock)
            {
                // Targets with maxHealth above 3 take 1 damage and weaker ones take the configured
                // damage. For example, maxHealth 5 gives 1 and maxHealth 2 gives damage.
                curDamage = _target.health.maxHealth > 3 ? 1 : damage;
                _target.health.ReceiveDamage(curDamage, DamageType.PHYSICAL, true);
                // A target with maxHealth of exactly 3 takes the full damage but is not knocked
                // out, because this test is strict.
                if (_target.health.maxHealth < 3)
                {
                    _target.health.coniousnessRegainTime = 1.5f;
                    _target.health.ReceiveNonLethalDamage(60);
                    _target.health.needPanic = true;
                    _target.actor.ai.Shock();
                    
                }
                _target.ai.SendAttackedEvent(_player);
            }
            else
            {
                curDamage = _target.health.maxHealth > 3 ? 1 : damage;
                _target.health.ReceiveDamage(curDamage, DamageType.PHYSICAL, true);
            }
	        
	        if(AppControllerIntegrations.IsAlienFxIntegratable)
		        AlienFxIntegration.instance.PlayScenario(AlienFxScenarioId.KILL);
	        
	        // Recharge is passed 0.08 on every actor hit, except while the skill is in progress.
	        if(_player.actions.skill.state!=SkillBase.State.IN_PROGRESS)
		        _player.actions.skill.Recharge(0.08f);
	        
	        // An actor hit also strikes the nearest destructable in range, if there is one.
	        OnHit(success);
        }

        IEnumerator GoSide(Vector3 target, float delta, CharacterHealth actor, Vector3 mod)
        {
            // Moves the victim by mod each frame until it is within 0.2 units of target.x in the
            // push direction, then deals 200 physical damage. The loop ends without damage once
            // the health component is gone.
            while ((target.x - actor.gameObject.transform.position.x) * Mathf.Sign(mod.x) > 0.2f)
            {
                yield return new WaitForEndOfFrame();
                if(actor!=null)
                    actor.gameObject.transform.position= actor.gameObject.transform.position + mod;
                else
                    yield break;
            }
            actor.ReceiveDamage(200, DamageType.PHYSICAL, false);
        }
        IEnumerator GoUp(Vector3 target, float delta, CharacterHealth actor, Vector3 mod)
        {
            // target.y is the hand's local y plus 7, and it is compared with the victim's local y.
            // Each frame the victim rises 0.5 units in world space until it reaches that height,
            // then it takes 200 damage.
            while (actor.gameObject.transform.localPosition.y < target.y)
            {
                yield return new WaitForEndOfFrame();
                if(actor!=null)
                    actor.gameObject.transform.position= actor.gameObject.transform.position + mod;
                else
                    yield break;
            }
            actor.ReceiveDamage(200, DamageType.PHYSICAL, false);
        }
        
        List<Destructable> GetDestructableObjects()
        {
            List<Destructable> output = new List<Destructable>();

            // Only colliders on layers 0 and 19 are searched.
            int layerMask = 1 << 19 | 1 << 0;

            int countInRadius = Physics.OverlapSphereNonAlloc(transform.position, 2.0f, colliderCache, layerMask);
            for (int i = 0; i < countInRadius; i++)
            {
                if (colliderCache[i] == null)
                {
                    continue;
                }
                Destructable dest = colliderCache[i].gameObject.GetComponent<Destructable>();
                if (dest != null)
                {
                    output.Add(dest);
                }
            }
            return output;
        }

        private Actor GetTarget()
        {
            Transform pcTransform = EpisodeController.instance.characters.GetPlayerCharacter(0).cashedTransform;
            // Living actors within range of the hand are ordered by distance to player 0. The
            // first one that passes CheckRaycast is returned, or null if none does.
            var target = EpisodeController.instance.interactables.GetAllInteractableActorsInRange(cashedTransform.position, range)
                .Where(a=>!a.health.IsDead())
                .OrderBy((ino) => Vector3.Distance(pcTransform.position, ino.transform.position)).Where(CheckRaycast)
                .FirstOrDefault();
            return target;
        }
        
        bool CheckRaycast(Actor actor)
        {
            // When the two raycasting points are under 0.2 units apart, the actor counts as
            // reachable without casting a ray.
            if (Vector3.Distance(actor.raycastingPoint.position, this.owner.raycastingPoint.position) < 0.2f)
            {
                return true;
            }
            RaycastHit hit;
            // Otherwise the first collider hit within range must belong to the actor itself, so
            // anything in between blocks the attack.
            return Physics.Raycast(this.owner.raycastingPoint.position, actor.raycastingPoint.position - this.owner.raycastingPoint.position, out hit, this.range) && hit.collider.gameObject == actor.gameObject;
        }

        protected override Interaction GetInventoryUseInteraction()
        {
            // No interaction is offered during a cached animation. With no target, the interaction
            // is still offered with a null interactable, and Use swings at destructables.
            if (owner.animations.isCached)
                return null;
            Actor target = GetTarget();
            Interaction interaction =
                new TargetedInteraction<Actor>(contextHelpDLString.Value, InteractionType.USE_ITEM, target == null ? null : target.GetComponent<InteractableObject>(), Use, target: target);
            interaction.hideOverPlayerUI = true;
            return interaction;
            
        }

        protected override Interaction GetWorldUseInteraction()
        {
            return null;
        }

        protected override Interaction GetInventoryUseAim()
        {
            return null;
        }
    }
}
