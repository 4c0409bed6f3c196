/*
 * A melee item. Its inventory-use interaction aims at the nearest living actor in range that has a
 * clear line of sight, and using it plays an attack animation whose callback applies the hit. With
 * a target, the callback damages and alerts the target, shakes the camera and then also hits the
 * nearest Destructable. Without a target, only Destructables within 2 units are checked. The
 * target search switches off dead bodies' colliders so that corpses do not block the line-of-sight
 * raycast.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Interactables.Base.Interactions;
using System;
using Integrations.AlienFx.Scenarios;
using Interactables.Base;
using Interactables.Items.Base;

namespace Interactables.Items
{
    public class KnifeItem : Base.Item
    {

        public string attackContextHelp;
        public float range = 4;
        public float noiseScareRadius = 4;
        public int damage;
        long avg;
        int i = 0;
        Collider[] colliderCache = new Collider[50];

        Ui.DynamicLocalizedString contextHelpDLString;
        Actor _target;
        PlayerCharacter _player;

        public override void Awake()
        {
            ItemCraftId = "pref_knife";
            base.Awake();
            contextHelpDLString = new Ui.DynamicLocalizedString(attackContextHelp, Ui.LocalizationStrings.Category_Interactable);
        }

        void Use(GameObject activator, Interaction interaction, Actor target)
        {
            // SelectItem(0) runs before the isCached check. The check then ignores presses while
            // the player's animations report isCached, so a press during an attack starts nothing
            // new.
            owner.SelectItem(0);
            if(_player == null)
            {
                _player = activator.GetComponent<PlayerCharacter>();
            }

            if (_player.animations.isCached)
                return;

            _target = target;

            AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Swing);
            if (_player.CharacterType == EpisodeController.CharacterTypeE.Predator)
            {
                _player.movement.OverPredatorStamina();
                _player.movement.DecreasePredatorEnergy(10);
            }
            
            if (_target != null)
            {
                // 0 is passed when the player's sensor reports the target in front, otherwise 1,
                // as the side argument of the attack animation.
                int side = _player.sensor.IsInFront(_target.transform) == true ? 0 : 1;
                _player.animations.PlayAttackAnimation(side, OnHitTarget);
            }
            else
            {
                // With no target the swing still plays, and its callback only affects
                // Destructables.
                _player.animations.PlayAttackAnimation(0, OnHit);

            }
        }

        void OnHit(bool success)
        {

            if (!success)
                return;

            List<Destructable> deviceList = GetDestructableObjects();
            if (deviceList.Count > 0)
            {
                // Only the Destructable closest to the item takes the fixed 10 physical damage,
                // whatever the damage field holds.
                Destructable device = deviceList.OrderBy((e) => Vector3.Distance(transform.position, e.transform.position)).FirstOrDefault();
                device.ReceiveDamage(10, DamageType.PHYSICAL, true, String.Empty);
            }
        }

        void OnHitTarget(bool success)
        {
            if (!success)
                return;

            AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Player_Knife);

            EpisodeController.instance.cameras.currentCamera.AddShake(0.3f);
            _target.health.ReceiveDamage(damage, DamageType.PHYSICAL, true, String.Empty);
            _target.animations.ShowBloodStrike(damage);
            _target.ai.SendAttackedEvent(_player);
            EpisodeController.instance.characters.AlertAllCharactersAroundPoint(cashedTransform,noiseScareRadius);
            if (AppControllerIntegrations.IsAlienFxIntegratable)
            {
                AlienFxIntegration.instance.PlayScenario(AlienFxScenarioId.KILL);
            }

            _player.actions.skill.Recharge(0.1f);
            _player.actions.skill.Recharge(0.1f);

            // After a successful target hit, the nearest Destructable within 2 units is damaged as
            // well.
            OnHit(success);
        }

        List<Destructable> GetDestructableObjects( )
        {
            List<Destructable> result = new List<Destructable>();
            // The mask covers layers 0 and 19 only.
            LayerMask layerMask = (1 << 19 | 1 << 0);

            // The shared 50-slot cache is filled, so at most 50 colliders are considered per
            // query.
            int size = Physics.OverlapSphereNonAlloc(transform.position,2f, colliderCache, layerMask);

            for (int i = 0; i < size; i++)
            {
                if (colliderCache[i] == null)
                    continue;

                // Any ScriptedDamageReciever in the sphere that the player is looking at gets
                // TriggerHit, whether or not it is also a Destructable.
                ScriptedDamageReciever device = colliderCache[i].GetComponent<ScriptedDamageReciever>();
                if(device != null && _player.movement.IsLookingAtTaget(device.gameObject.transform.position))
                {
                    device.TriggerHit();
                }
                Destructable service = colliderCache[i].gameObject.GetComponent<Destructable>();
                if (service != null)
                {
                    result.Add(service);
                }
            }

            return result;
        }

        Actor GetTarget()
        {
            var pcTransform = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).cashedTransform;
            var objList = EpisodeController.instance.interactables.GetAllInteractableActorsInRange(pcTransform.position, range);
            // aliveSet and deadSet are lazy LINQ queries. aliveSet is evaluated only by
            // FirstOrDefault below, while dead bodies' colliders are off. deadSet is re-enumerated
            // on each of the two DeadBodyCollidersState calls.
            var aliveSet = objList.Where((a) => (!a.health.IsDead())).OrderBy((ino) => Vector3.Distance(pcTransform.position, ino.transform.position));
            var deadSet = objList.Where((a) => (a.health.IsDead()));
            DeadBodyCollidersState(deadSet, false);
            // Actors are tried nearest first, and the first to pass CheckRaycast is returned. If
            // none passes, the result is null.
            var result = aliveSet.FirstOrDefault(CheckRaycast);
            DeadBodyCollidersState(deadSet, true);
            return result;
        }


        void DeadBodyCollidersState(IEnumerable<Actor> list, bool enable)
        {
            foreach(var actor in list)
            {
                // Both the capsule collider and the controller are toggled, so neither can take
                // the line-of-sight ray.
                actor.movement.GetCapsuleCollider().enabled = enable;
                actor.movement.GetController().enabled = enable;
            }
        }

        bool CheckRaycast(Actor actor)
        {
            var dist = Vector3.Distance(actor.raycastingPoint.position, owner.raycastingPoint.position);

            // Actors whose raycasting points are less than 0.2 units apart count as visible
            // without a ray.
            if(dist < 0.2f)
            {
                return true;
            }

            RaycastHit hit;
            // The actor is visible only if the first collider hit within range belongs to the
            // actor's own GameObject. A hit on a wall or on a collider of a child object fails.
            return Physics.Raycast(owner.raycastingPoint.position, (actor.raycastingPoint.position - owner.raycastingPoint.position), out hit, range) && hit.collider.gameObject == actor.gameObject;
        }

        protected override Interaction GetInventoryUseInteraction()
        {
            if (owner.animations.isCached) 
                return null;
            var target = GetTarget();
            // The interaction is built even when target is null, so the knife can be swung at
            // nothing. Use receives that target as its last argument.
            var result = new TargetedInteraction<Actor>(contextHelpDLString.Value, InteractionType.USE_ITEM, target != null ? target.GetComponent<InteractableObject>() : null, Use, 0, target);
            result.hideOverPlayerUI = true;
            return result;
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
