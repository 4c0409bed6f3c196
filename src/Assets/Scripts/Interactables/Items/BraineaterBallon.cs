/*
 * Implements a balloon item that lifts the nearest living, unlocked actor off the ground and then
 * kills it. GetInventoryUseInteraction builds a targeted interaction each time it is queried and
 * stores the chosen actor. When that interaction is used, Use drops the item and freezes its
 * physics. It then shuts down the target's AI, plays the balloon and scream sounds, publishes
 * UsePortableBaloonMessage and may award an achievement. GoUp knocks the target down, plays the
 * lift animation, raises the balloon 100 units with the actor hanging beneath it, and ends with
 * lethal damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using Interactables.Base;
using Interactables.Base.Interactions;
using Ui;
using Ui.Ingame;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Audio;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Game.Game.Menu;

namespace Interactables.Items
{
    public class PortableBaloon : Interactables.Items.Base.Item
    {
        private Actor targetActor;
        private bool poisoned;
        private Animator anim;

        protected override Interactables.Base.Interactions.Interaction GetInventoryUseInteraction()
        {
            // Evaluated on every query, so the offered target follows whichever actor is nearest
            // right now.
            targetActor = GetTarget();

            if (targetActor == null)
                return null;

            // The actor is bound into the interaction and passed back to Use, so Use acts on the
            // actor the prompt showed instead of searching again.
            var ab = new Interactables.Base.Interactions.TargetedInteraction<Actor>(useContextHelpDLString.Value, Interactables.Base.Interactions.InteractionType.USE_ITEM, 
                targetActor != null ? targetActor.GetComponent<Interactables.Base.InteractableObject>() : null, Use, 0, targetActor);
            return ab;
        }

        private void Use(GameObject activator, Interactables.Base.Interactions.Interaction interaction, Actor target)
        {
            // Dropping first takes the balloon out of the holder's inventory. Making its Rigidbody
            // kinematic keeps physics from acting on it while GoUp moves the transform directly.
            DropCallback(activator, interaction);
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            target.ai.StopAi();
            target.ai.DisableAiComponent();
            
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Ballon, gameObject);
            GetComponentInChildren<Animator>().SetTrigger("Blow");

            // The scream follows the MALE tag; any actor without that tag gets the female scream.
            if (PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(target.gameObject, "MALE"))
            {
                AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Male_LongScream, target.transform.position);
            }
            else
            {
                AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Female_LongScream, target.transform.position);
            }

            Messenger.episode.Publish(new UsePortableBaloonMessage(target));

            if (PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(target.gameObject, "POLICE"))
            {
                if(AchievementController.Instance != null)
                    AchievementController.Instance.ProcessAchievement(StatsAndAchievements.EClientGameState.BallonCop);
            }
            // The goal is the current local position plus 100 on Y. At 0.3 units per frame, the
            // climb takes about 334 frames.
            StartCoroutine(GoUp(gameObject, transform.localPosition + new Vector3(0, 100, 0), 0.3f, target.health));
        }

        protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
        {
            return null;
        }

        protected override Interactables.Base.Interactions.Interaction GetInventoryUseAim()
        {
            return null;
        }
  
        private Actor GetTarget()
        {
            // Ranks candidates by distance to player character 0, whichever player holds the
            // balloon.
            var pc = EpisodeController.instance.characters.GetPlayerCharacter(0);
            // Dead actors and actors tagged LOCKED are skipped; only actors within 2 units of the
            // balloon are considered.
            return EpisodeController.instance.interactables.GetAllInteractableActorsInRange(transform.position, 2.0f)
                .Where(a => !a.health.IsDead() && !PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(a.gameObject, "LOCKED"))
                .OrderBy(ino => Vector3.Distance(pc.transform.position, ino.transform.position))
                .FirstOrDefault();
        }
        private IEnumerator GoUp(GameObject moveGO, Vector3 target, float delta, CharacterHealth actor)
        {
            // Rotation is reset so the balloon rises upright.
            transform.rotation = Quaternion.identity;
            // A non-lethal hit of 100 comes first. After a 0.2 second pause the lift animation
            // plays, and the climb starts one second after that.
            actor.ReceiveNonLethalDamage(100, "");
            yield return new WaitForSeconds(0.2f);
            actor.animations.BecameLifted();
            yield return new WaitForSeconds(1f);
            // MoveTowards clamps at the target, so the balloon stops exactly at target.y and the
            // loop ends on arrival. Each frame the actor is placed 3.2 units below the balloon's
            // world position.
            while (transform.localPosition.y < target.y)
            {
                yield return new WaitForEndOfFrame();
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, delta);
                actor.gameObject.transform.position = transform.position - new Vector3(0f, 3.2f, 0f);
            }

            // Once the climb is over, a physical hit of 200 finishes the actor.
            actor.ReceiveDamage(200, DamageType.PHYSICAL, false, "");
        }
    }
}
