/*
 * Implements a throwable bottle that can be given to a nearby living actor, making it drunk, or
 * sick if it is already drunk. It can also be marked as poisoned at a nearby poison spot. The
 * inventory use interaction defers to the base throwable interaction first, then offers poisoning,
 * then giving. When a throw ends or the bottle hits hard enough, Broke turns it into a puddle: the
 * bottle is hidden, its physics stop, and puddle decals are painted every frame for ten seconds.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.Audio;
using Assets.Scripts.Misc.EmmiterPool;
using Assets.Scripts.TwitchControllers;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactions = Interactables.Base.Interactions;
using Interactables.Base.Misc;
using Interactables.Items.Base;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

namespace Interactables.Items
{
    public class BoozeItem : ThrowableItem
    {
        public CharacterEffect characterEffect;
        public Drawer drawer;
        public DecalFXObj.DecalE pudleSource = DecalFXObj.DecalE.Oil;
        public ParticleSystem glassPs;
        public bool givInteract = true;

        private Actor _target;
        private bool _poisoned;
        private bool isPuddle;
        private Renderer render;
        private bool isBroked;
        private Rigidbody rb;

        public override void Awake()
        {
            base.Awake();

            render = GetComponent<Renderer>();
            // Glass shards stay hidden until the bottle breaks.
            glassPs.gameObject.SetActive(false);
            isBroked = false;
            rb = GetComponent<Rigidbody>();
            player = GetComponentInParent<PlayerCharacter>();
        }

        protected override Interactions.Interaction GetInventoryUseInteraction()
        {
            Interactions.Interaction baseInteraction = base.GetInventoryUseInteraction();
            if (baseInteraction == null)
            {
                InteractableObject poison = GetPoisoningInteractable();
                // Poisoning is offered only once; after Poison runs, _poisoned only changes the
                // give label.
                if (poison != null && !_poisoned)
                {
                    return new GenericInteraction(poison.GetComponent<PoisonInteractable>().contextHelpDLstring.Value, Interactions.InteractionType.USE, poison, Poison, 5);
                }

                Actor target = GetTarget();
                // No interaction is offered when no living actor is within 2 units or when
                // givInteract is false.
                if (target == null || !givInteract)
                {
                    return null;
                }

                string itPoisoned = _poisoned ? " POISONED" : string.Empty;
                return new GenericInteraction(useContextHelpDLString.Value + itPoisoned, Interactions.InteractionType.USE_ITEM, target.GetComponent<InteractableObject>(), Use);
            }
            return baseInteraction;
        }

        protected override void TrajectoryFinish(Collider coll)
        {
            base.TrajectoryFinish(coll);
            if (coll != null)
            {
                // Colliders on layer 11 take 100 non-lethal damage. The bottle breaks whatever it
                // hit, even when nothing was hit.
                if (coll.gameObject.layer == 11)
                {
                    var charHealth = coll.gameObject.GetComponent<CharacterHealth>();
                    charHealth.ReceiveNonLethalDamage(100, string.Empty);
                }
            }

            Broke();
        }

        public bool IsBroked()
        {
            return isBroked;
        }

        private void Broke()
        {
            // This guard means a trajectory end followed by a collision breaks the bottle only
            // once.
            if (isBroked)
                return;

            pickable = false;
            isBroked = true;
            isPuddle = true;
            render.enabled = false;
            rb.isKinematic = true;
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Bottle_Break);
            glassPs.gameObject.SetActive(true);
            StartCoroutine(PuddleProcess());
            Messenger.episode.Publish(new UseItemMessage(this));
            // The puddle grows for 10 seconds; Waiter then clears isPuddle, which ends
            // PuddleProcess.
            StartCoroutine(Waiter(10));

            // With pickable false and no pickup interaction, the broken bottle cannot be taken
            // back.
            pickupInteraction = null;
        }

        void OnCollisionEnter(Collision collision)
        {
            // A squared relative speed above 26 means an impact faster than about 5.1 units per
            // second.
            if (Vector3.SqrMagnitude(collision.relativeVelocity) > 26)
                Broke();
        }

        IEnumerator Waiter(float time)
        {
            yield return new WaitForSeconds(time);
            isPuddle = false;
        }

        IEnumerator PuddleProcess()
        {
            while (isPuddle)
            {
                yield return new WaitForEndOfFrame();
                // Adds one puddle decal per frame while isPuddle holds.
                drawer.AddPuddleDecal(pudleSource);
            }
        }

        protected override Interactions.Interaction GetWorldUseInteraction()
        {
            return null;
        }

        /// <summary>
        /// Poison someoneee!!!!!
        /// </summary>
        private void Poison(GameObject activator, Interactions.Interaction interaction)
        {
            _poisoned = true;
        }

        private void Use(GameObject activator, Interactions.Interaction interaction)
        {
            // The target is looked up again at use time. If none is in range, the activator drops
            // the bottle instead of giving it.
            _target = GetTarget();
            if (_target != null)
            {
                GiveBooze();
            }
            else
            {
                CharacterInventory inventory = activator.GetComponent<CharacterInventory>();
                inventory.DropCurrentItem();
            }
        }

        private InteractableObject GetPoisoningInteractable()
        {
            var pc = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
            // Candidates lie within 2 units of the bottle but are ranked by distance to the owning
            // player character.
            var item = EpisodeController.instance.interactables.GetAllInteractablesInRange(transform.position, 2f)
                .Where(ino => ino.gameObject.GetComponent<PoisonInteractable>() != null)
                .OrderBy(ino => Vector3.Distance(pc.transform.position, ino.transform.position)).FirstOrDefault();
            return item;
        }

        private void GiveBooze()
        {
            // A drink on a DRUNK actor swaps the tag to SICK. The message and the Vomit action are
            // sent only when a TwitchController exists.
            if (_target.gameObject.HasTag("DRUNK"))
            {
                _target.gameObject.RemoveTag("DRUNK");
                _target.gameObject.AddTag("SICK");
                if (TwitchController.Instance != null)
                {
                    Messenger.episode.Publish<UseItemOnTargetMessage>(new UseItemOnTargetMessage(_target));
                    TwitchController.Instance.AddTwitchAction(TwitchUserID, TwitchAction.TwitchActionE.Vomit);
                }
            }
            else
            {
                _target.gameObject.AddTag("DRUNK");
                _target.hud.ShowDrunkSign(false);
            }
        }

        private Actor GetTarget()
        {
            var pc = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
            // Dead actors are skipped, and the living actor nearest the player wins; returns null
            // when there is none.
            var target = EpisodeController.instance.interactables.GetAllInteractableActorsInRange(transform.position, 2f)
                .Where(a => !a.health.IsDead())
                .OrderBy(ino => Vector3.Distance(pc.transform.position, ino.transform.position))
                .FirstOrDefault();
            return target;
        }

    }
}
