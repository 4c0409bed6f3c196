/*
 * A charged dash attack. Using it on a visible, living, conscious, non-immortal actor starts a
 * coroutine that teleports the owner onto a chain of targets and damages each one. Extra presses
 * during the run queue further jumps. Charges start at currentCount, each jump spends one, and
 * Update restores one every ten seconds up to five. The run turns on particles and a blood-screen
 * camera effect and slows time in multiplayer. Afterwards it restores these, alerts nearby
 * characters and hits the nearest Destructable.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Interactables.Base.Interactions;
using System;
using Integrations.AlienFx.Scenarios;
using Interactables.Items.Base;
using System.Collections;
using Interactables.Base;

namespace Interactables.Items
{
    public class LegItem : Base.Item
    {

        public string attackContextHelp;
        public float range = 4;
        public float noiseScareRadius = 4;
        public float damage;
        public bool isShock;
        Collider[] colliderCache = new Collider[50];
        long avg;
        int i = 0;

        Ui.DynamicLocalizedString contextHelpDLString;
        Actor _target;
        PlayerCharacter _player;

        ShadowDanceCameraEffect effect;
        public ParticleSystem ps;
        public int currentCount = 5;
        public bool ultimate;

        /// <summary>
        /// The number of queued jumps. Use adds one per press, the coroutine spends one per jump
        /// and clears it at the end of a run.
        /// </summary>
        public int counter = 0;
        /// <summary>
        /// Progress toward the next regenerated charge. It reaches 1 after about ten seconds and
        /// every jump resets it.
        /// </summary>
        public float counterCD;

        bool inProgress;

        public override void Awake()
        {
            ItemName = "Leg";
            ItemCraftId = "pref_leg";
            base.Awake();
            // Charges begin at currentCount (5 by default). Update's regeneration cap is a fixed
            // 5, whatever currentCount is.
            chargesLeft = currentCount;
            contextHelpDLString = new Ui.DynamicLocalizedString(attackContextHelp, Ui.LocalizationStrings.Category_Interactable);
            _player = EpisodeController.instance.characters.GetPlayerCharacter(0);
            PausePs();
        }

        void Use(GameObject activator, Interaction interaction, Actor target)
        {
            // The press is counted before the inProgress check, so presses during a running dash
            // extend the loop in OnHitTarget.
            counter += 1;

            if (inProgress)
                return;

            _target = target;

            AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Swing);

            // Without a target a press only plays the swing sound. counter still rises, though, so
            // it can add a jump to a later run.
            if (_target != null)
            {
                OnHitTargetFunc(true);
            }
        }

        void OnHit(bool success)
        {

            if (!success)
                return;

            List<Destructable> deviceList = GetDestructableObjects();
            if (deviceList.Count > 0)
            {
                Destructable device = deviceList.OrderBy((e) => Vector3.Distance(transform.position, e.transform.position)).FirstOrDefault();
                device.ReceiveDamage(10, DamageType.PHYSICAL, true, String.Empty);
            }
        }

        /// <summary>
        /// Finds the living actor within 20 units of the item, other than target, that can see the
        /// player and is nearest the player. If that actor does not know the player yet, it is
        /// marked as knowing the player and as having seen a suspect action.
        /// </summary>
        void MakeSuspAction(CharacterBase target)
        {
            var obj = EpisodeController.instance.interactables.GetAllInteractableActorsInRange(transform.position, 20f).Where(a => a != target && !a.health.IsDead()
            && a.sensor.CanSeeCharacter(_player));
            Actor victim = obj.OrderBy((ino) => Vector3.Distance(_player.transform.position, ino.transform.position)).FirstOrDefault();
            if(victim != null)
            {
                if (!victim.ai.knowsPlayer)
                {
                    victim.ai.knowsPlayer = true;
                    victim.ai.sawSuspectAction = true;
                }
            }

        }

        void OnHitTargetFunc(bool success)
        {
            // Checked here as well as inside the coroutine, so a second press does not start a
            // parallel coroutine.
            if (inProgress)
                return;
            StartCoroutine(OnHitTarget(success));
        }

        IEnumerator OnHitTarget(bool success)
        {
            // Returns without changing any state when the press failed, a run is active or no
            // charges remain.
            if(!success || inProgress || chargesLeft == 0)
            {
                yield break;
            }

            inProgress = true;


            // The effect is looked up on the current camera at each run, and its bloodScreenPower
            // is written later without a null check.
            effect = EpisodeController.instance.cameras.currentCamera.cam.gameObject.GetComponent<ShadowDanceCameraEffect>();
            var initalPosition = owner.transform.position;

            // Time is slowed only in multiplayer games. The waits below use
            // WaitForSecondsRealtime, so slowed time does not stretch them.
            if(AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer)
            {
                EpisodeController.instance.timeMachine.SlowTime();
            }



            ContinuePs();

            if (!ultimate)
            {
                effect.bloodScreenPower = 1;
            }

            owner.animations.anim.SetBool("SkillInProgress", true);

            bool start = true;

            while (counter > 0 && chargesLeft > 0)
            {
                CharacterHealth _targetHealth = null;
                // The first jump goes to the chosen target. Later jumps take the eligible actor
                // farthest from the owner's current position.
                if (start)
                {
                    _targetHealth = _target.health;
                }
                else
                {
                    var list = GetTargets(range);
                    if (list.Count > 0)
                    {
                        _targetHealth = list.OrderByDescending(t => Vector3.Distance(t.transform.position, owner.transform.position)).First();
                    }
                }
                // A charge is spent and regeneration is reset before the break check, so a jump
                // that finds no target still costs a charge.
                chargesLeft -= 1;
                counterCD = 0;
                // _target stays the original target for the whole run. If it becomes null, the
                // next jump ends the loop.
                if (_target == null || _targetHealth == null || _targetHealth.immortal)
                    break;

                owner.transform.position = _targetHealth.transform.position;
                yield return new WaitForSecondsRealtime(0.2f);

                EpisodeController.instance.cameras.currentCamera.AddShake(0.5f);
                _targetHealth.coniousnessRegainTime = 10;
                _targetHealth.currentConciousness = 10;
                // For example, with damage 5, a target with maxHealth 3 takes 5 and one with
                // maxHealth 10 takes 1. Targets with maxHealth below 5 also take 20 non-lethal
                // damage.
                var curDamage = _targetHealth.maxHealth <= 3 ? damage : 1;
                _targetHealth.ReceiveDamage(curDamage, DamageType.PHYSICAL, true, String.Empty);

                if(_targetHealth.maxHealth < 5)
                {
                    _targetHealth.ReceiveNonLethalDamage(20, String.Empty);

                }

                _targetHealth.needPanic = true;
                yield return new WaitForSecondsRealtime(0.2f);
                start = false;
                EpisodeController.instance.characters.AlertAllCharactersAroundPoint(owner.transform, noiseScareRadius);

                counter -= 1;
            }
            // Queued presses still left when charges run out or the loop breaks are discarded.
            counter = 0;
            yield return new WaitForSecondsRealtime(1f);
            EpisodeController.instance.timeMachine.UnslowTime();

            if (!ultimate)
            {
                effect.bloodScreenPower = Mathf.Lerp(effect.bloodScreenPower, 0, 0.7f);
            }

            PausePs();
            owner.animations.anim.SetBool("SkillInUse", false);
            owner.animations.anim.SetBool("SkillInProgress", false);

            EpisodeController.instance.timeMachine.UnslowTime();

            // With no charges left, the owner selects item 0.
            if(chargesLeft <= 0)
            {
                owner.SelectItem(0);
            }

            effect.bloodScreenPower = 0;
            EpisodeController.instance.characters.AlertAllCharactersAroundPoint(cashedTransform, noiseScareRadius);
            if (AppControllerIntegrations.IsAlienFxIntegratable)
            {
                AlienFxIntegration.instance.PlayScenario(AlienFxScenarioId.KILL);
            }

            // Like the knife, the run ends by dealing 10 damage to the nearest Destructable within
            // 2 units of the item.
            OnHit(success);
            inProgress = false;
        }

        List<Destructable> GetDestructableObjects()
        {
            List<Destructable> result = new List<Destructable>();
            LayerMask layerMask = (1 << 19 | 1 << 0);
            int size = Physics.OverlapSphereNonAlloc(transform.position, 2f, colliderCache, layerMask);

            for (int i = 0; i < size; i++)
            {
                if (colliderCache[i] == null)
                    continue;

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
            var objList = EpisodeController.instance.interactables.GetAllInteractableActorsInRange(cashedTransform.position, range);
            // Unlike KnifeItem, dead bodies' colliders stay enabled here, and unconscious and
            // immortal actors are also excluded.
            var victim = objList.Where((a) => (!a.health.IsDead() && !a.health.IsUnconcious() && !a.health.immortal)).OrderBy((ino) => Vector3.Distance(transform.position, ino.transform.position)).FirstOrDefault(CheckRaycast);
            return victim;
        }

        List<CharacterHealth> GetTargets(float radius)
        {
            // Chain targets are the health components of actors within radius of the owner that
            // are not dead, unconscious or immortal.
            var objList = EpisodeController.instance.characters.GetAllActorsInRadius(owner.transform, radius).Select((a) => a.health).Where((e) => (!e.health.IsDead() 
            && !e.health.IsUnconcious() && !e.health.immortal));
            return objList.ToList();
        }

        bool CheckRaycast(Actor actor)
        {
            if (Vector3.Distance(actor.raycastingPoint.position, owner.raycastingPoint.position) < 0.2f)
            {
                return true;
            }

            RaycastHit hit;
            return Physics.Raycast(owner.raycastingPoint.position, (actor.raycastingPoint.position - owner.raycastingPoint.position), out hit, range) && hit.collider.gameObject == actor.gameObject;
        }

        public void Update()
        {
            // counterCD grows by 0.1 per second, so from 0 it reaches 1 after ten seconds. Then
            // one charge is added if there are fewer than 5, and progress restarts. At 5 charges
            // counterCD rests at or just above 1 until a jump resets it.
            if(counterCD <= 1)
            {
                counterCD += Time.deltaTime * 0.1f;
            }
            if (counterCD >= 1)
            {
                if(chargesLeft < 5)
                {
                    chargesLeft += 1;
                    counterCD = 0;
                }
            }
        }

        protected override Interaction GetInventoryUseInteraction()
        {
            if (owner.animations.isCached)
                return null;
            var target = GetTarget();
            // As with the knife, the interaction exists even without a target, so presses still
            // reach Use.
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


        /// <summary>
        /// Only emission is switched off, so particles already emitted play out instead of
        /// vanishing.
        /// </summary>
        void PausePs()
        {
            var em = ps.emission;
            em.enabled = false;
        }

        void ContinuePs()
        {
            var em = ps.emission;
            em.enabled = true;
        }

    }


}
