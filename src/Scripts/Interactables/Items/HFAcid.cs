/*
 * An acid item used from the inventory on the actor in range of the item that is nearest to player
 * 0. A living target is only sent an attacked event from the user. A dead target is dissolved: the
 * start animation and splash play and the owner's player is slowed. After 2 seconds the body is
 * annihilated and the animation, splash and slowdown are reversed. isSpilling blocks new uses
 * while a dissolve is running.
 */
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Ai;
using Assets.Scripts.Controllers.Connotations;
using Audio.Clearers;
using FMOD.Studio;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using UnityEngine;
using Interactables.Base;

namespace Interactables.Items
{
    public class HFAcid : Item
    {
        public ParticleSystem particleSplash;

        private Actor targetActor;

        private Animation anim;
        
        /// <summary>
        /// Set for the 2-second dissolve; Use returns early while it is true.
        /// </summary>
        private bool isSpilling;

        public override void Awake()
        {
            base.Awake();
            // particleSplash must be assigned, and an Animation must exist in the children for
            // StartUsingAcid.
            particleSplash.gameObject.SetActive(false);
            anim = GetComponentInChildren<Animation>();
        }

        protected override Interaction GetInventoryUseInteraction()
        {
            // The target is chosen again each time the interaction is requested; with no actor in
            // range no interaction is offered.
            targetActor = GetTarget();
            if (targetActor == null)
            {
                return null;
            }
            Interaction interaction =
                new TargetedInteraction<Actor>(useContextHelpDLString.Value, InteractionType.USE_ITEM, targetActor == null ? null:targetActor.GetComponent<InteractableObject>(), Use, target:targetActor);
            interaction.hideOverPlayerUI=true;
            return interaction;
        }

        private void Use(GameObject activator, Interaction interaction, Actor target)
        {
            if(isSpilling)
                return;
            // Dead targets are dissolved; living ones only treat the user as an attacker.
            if (target.health.IsDead())
                StartUsingAcid(target);
            else
                SendAttackEventToActor(activator, target);
        }

        void SendAttackEventToActor(GameObject activator, Actor target)
        {
            target.ai.SendAttackedEvent(activator.GetComponent<CharacterBase>());
        }

        void StartUsingAcid(Actor target)
        {
            anim.Play("start");
            isSpilling = true;
            particleSplash.gameObject.SetActive(true);
            
            // slowDownKoef is set to 0.1 before SlowDownStart, and it is reset to 0 with
            // SlowDownStop at the end of SpillProcess.
            EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).movement.slowDownKoef = 0.1f;
            EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).movement.SlowDownStart();
            StartCoroutine(SpillProcess(target));
        }

        System.Collections.IEnumerator SpillProcess(Actor target)
        {
            // The fixed 2-second wait is the whole dissolve, and the owner stays slowed for all of
            // it.
            yield return new WaitForSeconds(2.0f);
            target.health.Anihilate(false);
            anim.Play("stop");
            particleSplash.gameObject.SetActive(false);
            EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).movement.slowDownKoef = 0;
            EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).movement.SlowDownStop();
            isSpilling = false;
        }

        protected override Interaction GetWorldUseInteraction()
        {
            return null;
        }

        protected override Interaction GetInventoryUseAim()
        {
            return null;
        }
        
        private Actor GetTarget()
        {
            PlayerCharacter pc = EpisodeController.instance.characters.GetPlayerCharacter(0);
            // Candidates are interactable actors within 2 units of the acid, ordered by distance
            // to player 0 rather than to the owner. FirstOrDefault returns null when none are in
            // range.
            return EpisodeController.instance.interactables
                .GetAllInteractableActorsInRange(transform.position, 2.0f)
                .OrderBy((ino) => Vector3.Distance(pc.transform.position, ino.transform.position)).FirstOrDefault();
        }
    }
}
