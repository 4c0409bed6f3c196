/*
 * Implements a throwable stun gun with a limited number of charges. GetInventoryUseInteraction
 * asks the throwable base first. When the base offers nothing and charges remain, it builds a
 * targeted use bound to the nearest living actor. UseItemCallBack spends a charge, may set the
 * drawer on fire, stuns and reports the target, and emits sparks and sound. It destroys the item
 * on the last charge. A throw instead goes through ThrowCallback and FireCallback: the item
 * becomes unpickable, sparks and catches fire after two seconds, and is destroyed in a cloud of
 * dust ten seconds later.
 */
using Assets.Scripts.Controllers.Assets;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Misc.EmmiterPool;
using Assets.Scripts.Utils;
using DG.Tweening;
using FastDecals;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using Interactables.Items.Base.utils;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ui;
using Ui.Ingame;
using Ui.Localization;
using Ui.MenuElements;
using Ui.Subtitles;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

namespace Interactables.Items
{
    public class ShockerItem : Interactables.Items.Base.ThrowableItem
    {
        /// <summary>
        /// Chance per use, from 0 to 1, that SetFire runs; at 0.3, about three uses in ten ignite.
        /// </summary>
        public float chanse = 0.3f;
        /// <summary>
        /// Shown in the prompt and decremented together with chargesLeft; Start copies it into
        /// chargesLeft.
        /// </summary>
        public int useCount = 5;
        public Drawer DrawerObj;
        public DecalFXObj.DecalE sparksSource = DecalFXObj.DecalE.Fire;
        private Actor targetActor;
        public delegate void OnExploded();
        public OnExploded onExploded;
        private TinyMessenger.TinyMessageSubscriptionToken _onExplodeSubscriptionToken;
        private CharacterBase playerChar;
        /// <summary>
        /// Limits the 10 second final spark burst to one emission per item.
        /// </summary>
        private bool isEmittedFinal;

        public void Start()
        {
            player = GetComponentInParent<PlayerCharacter>();
            chargesLeft = useCount;
        }

        private Actor GetTarget()
        {
            var pc = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
            return EpisodeController.instance.interactables.GetAllInteractableActorsInRange(transform.position, 2.0f)
                .Where(a => !a.health.IsDead())
                .OrderBy(ino => Vector3.Distance(pc.transform.position, ino.transform.position))
                .FirstOrDefault();
        }

        protected override Interactables.Base.Interactions.Interaction GetInventoryUseInteraction()
        {
            targetActor = GetTarget();

            var baseInteraction = base.GetInventoryUseInteraction();
            // Any non-null base interaction wins, and the stun use is offered only when the base
            // has none. With no charges left, the base result is returned even when it is null.
            if (baseInteraction == null && useCount>0)
            {
                // Example: with 5 charges the prompt reads the localized use text followed by "
                // (5)".
                string contextHelp = " (" + useCount + ")";
                // The target may be null. The use is still offered, and UseItemCallBack then skips
                // the damage step but still spends a charge.
                var ab = new Interactables.Base.Interactions.TargetedInteraction<Actor>(useContextHelpDLString.Value + contextHelp, Interactables.Base.Interactions.InteractionType.USE_ITEM, targetActor != null ? targetActor.GetComponent<Interactables.Base.InteractableObject>() : null, UseItemCallBack, 0, targetActor);
                ab.hideOverPlayerUI = true;
                return ab;
            }
            return baseInteraction;
        }

        private void UseItemCallBack(GameObject activator, Interactables.Base.Interactions.Interaction interaction, Actor target)
        {
            // Stops a use from going through after the count has run out.
            if (useCount <= 0)
                return;

            useCount--;
            chargesLeft--;
            
            playerChar = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
            // Unity's float Random.Range returns a value from 0 to 1 inclusive; a value below
            // chanse sets the drawer on fire.
            if (Random.Range(0f, 1f) < chanse)
            {
                SetFire();
            }

            if (target != null)
            {
                // Each shock deals 10 points of non-lethal damage. Shocking a target tagged
                // BOUNCER also processes an achievement when the achievement controller exists.
                target.health.ReceiveNonLethalDamage(10, "");
                if (PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(target.gameObject, "BOUNCER"))
                {
                    if(AchievementController.Instance != null)
                        AchievementController.Instance.ProcessAchievement(Assets.Scripts.Controllers.Game.AchievementController.StatsAndAchievements.EClientGameState.StunGunSecurity);
                }

                // Witnesses are told about the shock, with the player character as the culprit.
                EpisodeController.instance.characters.InformWitnessesAboutSuspiciousAction(target, playerChar);
            }

            Messenger.episode.Publish(new UseItemMessage(this));
            EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.ShokerSparks, transform, false, 0.1f);
            AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.ElectroShocker, gameObject);
            // chargesLeft, not useCount, decides when the item is destroyed; Start sets both to
            // the same value.
            if(chargesLeft <= 0)
            {
                DestroyItem();
            }
        }

        protected virtual void FireCallback(GameObject activator)
        {
            MakePickable(false);

            StartCoroutine(ExplodeAfter());
        }

        private IEnumerator ExplodeAfter()
        {
            // The first fire after a throw comes two seconds in. Destruction follows ten seconds
            // later, after a 15 second dust emission starts.
            yield return new WaitForSeconds(2);

            if (!isEmittedFinal)
                EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.ShokerSparks, transform, false, 10);

            isEmittedFinal = true;

            SetFire();

            yield return new WaitForSeconds(10);

            EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.Dust, transform, false, 15f);
            Destroy(this.gameObject);
        }

        private void SetFire()
        {
            DrawerObj.ChangeByImpact(sparksSource);
        }

        public override void ThrowCallback(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            base.ThrowCallback(activator, interaction);
            // Base throw handling runs first, then the delayed fire and destruction sequence.
            FireCallback(activator);
        }

        protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
        {
            return null;
        }
    }
}
