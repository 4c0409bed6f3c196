/*
 * Implements a melee item that, when used from the inventory, hits the nearest living interactable
 * actor within 2 units for 10 non-lethal damage. The target is chosen when the interaction is
 * built and passed to the callback. The callback picks a left or right strike animation from the
 * player's facing and whether the target is in front. With no target it only plays a swing. After
 * a hit it shows a dust strike and tells witnesses the player acted suspiciously.
 */
using System.Linq;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using UnityEngine;

namespace Interactables.Items
{
    public class AirBalloonItem : Item
    {
        PlayerCharacter player;
        private Animation anim;
        private Actor targetActor;

        public override void Awake()
        {
            base.Awake();

            anim = GetComponentInChildren<Animation>();
            player = GetComponentInParent<PlayerCharacter>();
        }

        protected override void OnPickupAnimationCallback(CharacterInventory inventory)
        {
            base.OnPickupAnimationCallback(inventory);

            // Resets the rigidbody rotation on pickup so the item starts upright in hand.
            _rb.rotation = Quaternion.identity;

            // Takes the player from the picking inventory, since the parent lookup in Awake finds
            // one only if the item is already parented under a player.
            player = inventory.GetComponent<PlayerCharacter>();
        }

        protected override Interaction GetInventoryUseInteraction()
        {
            targetActor = GetTarget();

            // targetActor may be null, in which case the interaction also gets no interactable
            // object.
            Interaction gi = new Interactables.Base.Interactions.TargetedInteraction<Actor>(
                useContextHelpDLString.Value,
                InteractionType.USE_ITEM,
                targetActor ? targetActor.interactable : null,
                UseItemCallBack, 0, targetActor);

            return gi;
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
            // The range is measured from the item's position, but candidates are ordered by
            // distance from the owning player.
            PlayerCharacter pc = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
            Actor
                target = EpisodeController.instance.interactables.GetAllInteractableActorsInRange(transform.position, 2f)
                    .Where(a => !a.health.IsDead())
                    .OrderBy(ino => Vector3.Distance(pc.transform.position, ino.transform.position)).FirstOrDefault();

            return target;
        }

        private void UseItemCallBack(GameObject activator, Interaction interaction, Actor target)
        {
            bool left = false;

            if (target == null)
            {
                    // With no target the swing goes left when the player faces left and right when
                    // facing right.
                    PlayStrikeAnimation(!player.movement.LookRight());

                    return;
            }

            // Left means: looking right with the target not in front, or looking left with the
            // target in front. Example: facing right with the target behind gives a left strike.
            if (player.movement.LookRight() && !player.sensor.IsInFront(target.transform) || !player.movement.LookRight() && player.sensor.IsInFront(target.transform))
            {
                left = true; 
            }

            PlayStrikeAnimation(left);

            target.health.ReceiveNonLethalDamage(10);
            target.animations.ShowDustStrike(1);
            EpisodeController.instance.characters.InformWitnessesAboutSuspiciousAction(target, player);
        }

        private void PlayStrikeAnimation(bool strikeDirectionLeft = false)
        {
            if (strikeDirectionLeft)
            {
                anim.Play("anim_air_balloon_item_attack_left");
            }
            else
            {
                anim.Play("anim_air_balloon_item_attack");
            }
        }
    }
}
