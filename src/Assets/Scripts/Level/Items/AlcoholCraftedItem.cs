/*
 * Implements a throwable alcohol bottle with two uses from the inventory. When the base class
 * gives no throw interaction, the bottle offers poisoning at a nearby PoisonInteractable or giving
 * it to the nearest living actor. Giving it switches that actor's AI to the gas effect's
 * behaviour, unless the actor is tagged BOSS or SPECIAL. When thrown onto a layer 11 collider,
 * that character takes 100 non-lethal damage. The bottle then breaks once into an oil puddle that
 * is painted for 10 seconds. Poisoning only sets a flag that appends " POISONED" to the give text.
 */
using System.Collections;
using System.Linq;
using Interactables.Base.Interactions;
using Interactables.Base.Items;
using Interactables.Base.Misc;
using Interactables.Items.Base;
using Interactables.Traps.Gas;
using Pathfinding.Util;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using PigeonCoopToolkit.AllTheTags;
using Interactables.Base;

namespace Interactables.Items
{
    public class AlcoholCraftedItem : ThrowableItem
    {
        public CharacterEffect characterEffect;
        public Drawer drawer;
        public ParticleSystem glassPs;
        public GasEffect gasEffect;

        private Actor _target;
        private bool _poisoned;
        
        private bool isPuddle = false;
        
        private Renderer render;
        private bool isBroked = false;
        private Rigidbody rb;
        public override void Awake()
        {
            base.Awake();
            render = GetComponent<Renderer>();
            glassPs.gameObject.SetActive(false);
            isBroked = false;
            rb = GetComponent<Rigidbody>();
            player = GetComponentInParent<PlayerCharacter>();
        }

        protected override Interaction GetInventoryUseInteraction()
        {
            Interaction gi = base.GetInventoryUseInteraction();
            if (gi == null)   // we didnt throw the molotov
            {
                InteractableObject poisoningInteractable = GetPoisoningInteractable();
                // Poisoning takes precedence while a poison source is in range. Once _poisoned is
                // set, the method falls through to the give option.
                if (poisoningInteractable != null && !_poisoned)
                {
                    return new GenericInteraction(poisoningInteractable.GetComponent<PoisonInteractable>().contextHelpDLstring.Value, InteractionType.USE, poisoningInteractable, Poison, 5);
                }

                Actor target = GetTarget();
                if (target == null)
                    return null;

                // Uses the target actor's InteractableObject and leaves the interaction's last
                // argument at its default.
                return new GenericInteraction(useContextHelpDLString.Value + (!_poisoned ? string.Empty : " POISONED"), InteractionType.USE_ITEM, target.GetComponent<InteractableObject>(), Use);
            }
            return gi;
        }
        
        protected override void TrajectoryFinish(Collider coll) {
            base.TrajectoryFinish(coll);
            
            if (coll != null && coll.gameObject.layer == 11)
            {
                CharacterHealth npc = coll.gameObject.GetComponent<CharacterHealth>();
                // Unlike the acid bottle, this deals fixed non-lethal damage.
                npc.ReceiveNonLethalDamage(100);
            }
        
            Broke();
        }

        /// <summary>
        /// The isBroked guard lets both TrajectoryFinish and OnCollisionEnter call this without
        /// restarting the coroutines.
        /// </summary>
        private void Broke()
        {
            if (isBroked)
            {
                return;
            }

            isBroked = true;
            isPuddle = true;
            render.enabled = false;
            rb.isKinematic = true;
            glassPs.gameObject.SetActive(true);
            StartCoroutine(PuddleProcess());
            StartCoroutine(Waiter(10));
            pickupInteraction = null;
        }
        
        private void OnCollisionEnter(Collision collision)
        {
            // Breaks when the relative speed exceeds about 5.1 units per second (√26 ≈ 5.10).
            if (Vector3.SqrMagnitude(collision.relativeVelocity) > 26f)
            {
                Broke();
            }
        }
        
        IEnumerator Waiter(float time) {
            yield return new WaitForSeconds(time);
            isPuddle = false;
        }

        /// <summary>
        /// Paints an oil decal every frame until Waiter clears isPuddle after 10 seconds.
        /// </summary>
        IEnumerator PuddleProcess()
        {
            while (isPuddle)
            {
                yield return new WaitForEndOfFrame();
                drawer.AddPuddleDecal(DecalFXObj.DecalE.Oil);
            }
        }

        protected override Interaction GetWorldUseInteraction()
        {
            return null;
        }

        private void Poison(GameObject activator, Interaction interaction)
        {
            _poisoned = true;
        }

        /// <summary>
        /// Looks the target up again when the callback runs instead of using the one from the
        /// interaction. If no living actor is in range now, the bottle is dropped instead.
        /// </summary>
        private void Use(GameObject activator, Interaction interaction)
        {
            _target = GetTarget();

            if (_target != null)
            {
                GiveAlcohol();
            }
            else
            {
                CharacterInventory inventory = activator.GetComponent<CharacterInventory>();
                inventory.DropCurrentItem();
            }
        }

        /// <summary>
        /// Nearest object within 2 units of the item that has a PoisonInteractable, ordered by
        /// distance from the owning player; null if none.
        /// </summary>
        private InteractableObject GetPoisoningInteractable()
        {
            PlayerCharacter pc = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
            return EpisodeController.instance.interactables.GetAllInteractablesInRange(transform.position, 2f)
                .Where(ino => ino.gameObject.GetComponent<PoisonInteractable>() != null)
                .OrderBy(ino => Vector3.Distance(pc.transform.position, ino.transform.position)).FirstOrDefault();
        }

        /// <summary>
        /// Virtual so subclasses can change what giving does. Tagged targets are left unaffected.
        /// </summary>
        public virtual void GiveAlcohol()
        {
            if (AllTheTags.HasTag(_target.gameObject, "BOSS") || AllTheTags.HasTag(_target.gameObject, "SPECIAL"))
            {
                return;
            }

            // With no fsm on the gas effect, nothing happens to the target.
            if (gasEffect.fsm != null)
                _target.ai.SetNewBehavior(gasEffect.fsm);
        }

        /// <summary>
        /// Nearest non-dead interactable actor within 2 units of the item, ordered by distance from
        /// the owning player.
        /// </summary>
        private Actor GetTarget()
        {
            PlayerCharacter pc = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
            return EpisodeController.instance.interactables.GetAllInteractableActorsInRange(transform.position, 2f)
                .Where(a => !a.health.IsDead())
                .OrderBy(ino => Vector3.Distance(pc.transform.position, ino.transform.position)).FirstOrDefault();
        }
    }
}
