/*
 * Implements a throwable acid bottle that breaks at the end of its throw or on a hard impact,
 * leaving a short-lived acid puddle. When the throw ends on a layer 11 collider, that object's
 * CharacterHealth takes 1000 acid damage before the bottle breaks. Breaking happens once: it hides
 * the bottle, freezes its physics, shows the glass particles and starts two coroutines. One
 * coroutine paints an acid decal every frame, and the other stops it after 10 seconds. No world
 * use interaction is offered.
 */
using System.Collections;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using Pathfinding.Util;
using UnityEngine;

namespace Interactables.Items
{
    public class AcidBoozeItem : ThrowableItem
    {
        public CharacterEffect characterEffect;
        public Drawer drawer;
        public ParticleSystem glassPs;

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
           
            return gi;
        }
        
        protected override void TrajectoryFinish(Collider coll) {
            base.TrajectoryFinish(coll);
            
            // Only colliders on layer 11 are damaged; the CharacterHealth lookup result is used
            // directly.
            if (coll != null && coll.gameObject.layer == 11)
            {
                CharacterHealth npc = coll.gameObject.GetComponent<CharacterHealth>();
                npc.ReceiveDamage(1000, DamageType.ACID);
            }
        
            Broke();
        }

        /// <summary>
        /// The isBroked guard lets both TrajectoryFinish and OnCollisionEnter call this for the
        /// same throw without restarting the coroutines.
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
            // Making the body kinematic keeps the broken bottle, and so the puddle source, in
            // place.
            rb.isKinematic = true;
            glassPs.gameObject.SetActive(true);
            StartCoroutine(PuddleProcess());
            StartCoroutine(Waiter(10));
            pickupInteraction = null;
        }
        
        private void OnCollisionEnter(Collision collision)
        {
            // Compares the squared relative speed to avoid a square root; 26 means breaking above
            // about 5.1 units per second (√26 ≈ 5.10).
            if (Vector3.SqrMagnitude(collision.relativeVelocity) > 26f)
            {
                Broke();
            }
        }
        
        /// <summary>
        /// Clearing isPuddle ends the PuddleProcess loop at its next check.
        /// </summary>
        IEnumerator Waiter(float time) {
            yield return new WaitForSeconds(time);
            isPuddle = false;
        }

        /// <summary>
        /// One decal per frame while isPuddle holds, so the decal count scales with frame rate,
        /// e.g. about 600 over 10 seconds at 60 fps.
        /// </summary>
        IEnumerator PuddleProcess()
        {
            while (isPuddle)
            {
                yield return new WaitForEndOfFrame();
                drawer.AddPuddleDecal(DecalFXObj.DecalE.Acid);
            }
        }

        protected override Interaction GetWorldUseInteraction()
        {
            return null;
        }

        private void Use(GameObject activator, Interaction interaction)
        {
            CharacterInventory inventory = activator.GetComponent<CharacterInventory>();

            inventory.DropCurrentItem();
        }
    }
}
