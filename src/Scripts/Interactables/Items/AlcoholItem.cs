/*
 * Bottle item that is given to nearby actors or thrown, and shatters into a puddle. While held, it
 * can be poisoned at a nearby poison interactable and handed to the closest living actor, which is
 * tagged drunk and then sick. When thrown, finishing the trajectory or a hard enough collision
 * breaks it: the mesh hides, glass particles play and oil puddle decals are painted for 10
 * seconds.
 */
using Assets.Scripts.Characters.Actors.Modifiers;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Base.Misc;
using Interactables.Items.Base;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Collections;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Interactables.Items
{
    public class AlcoholItem : ThrowableItem
    {
        public CharacterEffect characterEffect;
        public Interactables.Traps.Gas.GasEffect gasEffect;
        public Drawer drawer;
        public ParticleSystem glassPs;

        private Actor _target;
        private bool _poisoned;
        private bool isPuddle;
        private Renderer render;
        private bool isBroked;
        private Rigidbody rb;


        public override void Awake()
        {
            base.Awake();
            render = this.GetComponent<Renderer>();
            // Glass particles stay hidden until Broke turns them on.
            glassPs.gameObject.SetActive(false);
            isBroked = false;
            rb = GetComponent<Rigidbody>();
            // Fills the inherited player field when the bottle starts under a PlayerCharacter.
            player = GetComponentInParent<PlayerCharacter>();
        }

        protected override Interactables.Base.Interactions.Interaction GetInventoryUseInteraction()
        {
            var interaction = base.GetInventoryUseInteraction();
            // A use offered by the base class takes precedence over the poison and give actions.
            if (interaction != null)
                return interaction;

            var poisoningInteractable = GetPoisoningInteractable();
            // Poisoning is offered only once; after Poison sets the flag this prompt is no longer
            // returned.
            if (poisoningInteractable != null && !_poisoned)
                return new GenericInteraction(poisoningInteractable.GetComponent<PoisonInteractable>().contextHelpDLstring.Value, InteractionType.USE, poisoningInteractable, Poison, 5);

            var target = GetTarget();
            if (target == null)
                return null;

            // Once poisoned, the give prompt gets a " POISONED" suffix; the action is the same
            // Use.
            return new GenericInteraction(useContextHelpDLString.Value + (!_poisoned ? string.Empty : " POISONED"), InteractionType.USE_ITEM, target.GetComponent<InteractableObject>(), Use);
        }

        protected override void TrajectoryFinish(Collider coll)
        {
            base.TrajectoryFinish(coll);

            // Colliders on layer 11 receive 100 non-lethal damage through their CharacterHealth
            // before the bottle breaks.
            if (coll != null && coll.gameObject.layer == 11)
            {
                CharacterHealth health = coll.gameObject.GetComponent<CharacterHealth>();
                health.ReceiveNonLethalDamage(100, string.Empty);
            }
            Broke();
        }

        /// <summary>
        /// Guarded by isBroked so the second call, from a collision or trajectory end, does
        /// nothing. Clearing pickupInteraction stops the broken bottle being picked up.
        /// </summary>
        private void Broke()
        {
            if (isBroked)
                return;

            isBroked = true;
            isPuddle = true;
            render.enabled = false;
            rb.isKinematic = true;
            glassPs.gameObject.SetActive(true);
            StartCoroutine(PuddleProcess());
            StartCoroutine(Waiter(10.0f));
            pickupInteraction = null;
        }

        private void OnCollisionEnter(Collision collision)
        {
            var temp = collision.relativeVelocity.sqrMagnitude;
            // The squared relative speed must exceed 26, so the bottle breaks on impacts faster
            // than about 5.1 units per second.
            if (temp > 26)
                Broke();
        }

        private IEnumerator Waiter(float time)
        {
            yield return new WaitForSeconds(time);
            isPuddle = false;
        }

        /// <summary>
        /// Adds an oil decal after every frame while isPuddle is true; Waiter clears the flag after
        /// 10 seconds, which ends the loop.
        /// </summary>
        private IEnumerator PuddleProcess()
        {
            while (isPuddle)
            {
                yield return new WaitForEndOfFrame();
                drawer.AddPuddleDecal(DecalFXObj.DecalE.Oil);
            }
        }

        protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
        {
            return null;
        }

        private void Poison(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            _poisoned = true;
        }

        private void Use(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            // The target is looked up again when the action runs. If nobody is in range by then,
            // the activator simply drops the bottle.
            _target = GetTarget();
            if (_target != null)
            {
                GiveAlcohol();
            } else
            {
                var ci = activator.GetComponent<CharacterInventory>();
                ci.DropCurrentItem();
            }
        }

        private InteractableObject GetPoisoningInteractable()
        {
            var pc = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
            // Searches within 2 units of the bottle, but picks the candidate nearest to the
            // owner's character.
            return EpisodeController.instance.interactables.GetAllInteractablesInRange(this.transform.position, 2f)
                    .Where(ino => ino.gameObject.GetComponent<PoisonInteractable>() != null)
                    .OrderBy(ino => Vector3.Distance(pc.transform.position, ino.transform.position)).FirstOrDefault();
        }

        private void GiveAlcohol()
        {
            // A second drink turns DRUNK into SICK and, when the controller instance exists,
            // queues a Vomit action for this item's user id. A first drink only adds DRUNK and
            // shows the drunk sign.
            if (AllTheTags.HasTag(_target.gameObject, "DRUNK"))
            {
                AllTheTags.RemoveTag(_target.gameObject, "DRUNK");
                AllTheTags.AddTag(_target.gameObject, "SICK");

                if (Assets.Scripts.TwitchControllers.TwitchController.Instance != null)
                    Assets.Scripts.TwitchControllers.TwitchController.Instance.AddTwitchAction(this.TwitchUserID, Assets.Scripts.TwitchControllers.TwitchAction.TwitchActionE.Vomit);
            }
            else
            {
                AllTheTags.AddTag(_target.gameObject, "DRUNK");
                _target.hud.ShowDrunkSign(false);
            }
        }

        private Actor GetTarget()
        {
            var pc = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
            // Living actors within 2 units of the bottle, ordered by distance to the owner's
            // character; null when none qualify.
            return EpisodeController.instance.interactables.GetAllInteractableActorsInRange(this.transform.position, 2f)
                                                     .Where(a => !a.health.IsDead())
                                                     .OrderBy(ino => Vector3.Distance(pc.transform.position, ino.transform.position)).FirstOrDefault();
        }
    }
}
