/*
 * Implements an inventory item that, once used, leaves the inventory and flies upward as a
 * trigger. It damages a HelicopterAir it touches and destroys itself on contact or after three
 * seconds.
 */
using System.Collections;
using Interactables.Base.Interactions;
using Interactions = Interactables.Base.Interactions;
using Interactables.Items.Base;
using UnityEngine;

namespace Interactables.Items
{
    public class BrickItem : Item
    {
        private bool activated;
        private BoxCollider collider;
        private bool remove;
        private float timeToRemove = 3.0f;

        /// <inheritdoc />
        public override void Awake()
        {
            base.Awake();

            collider = GetComponent<BoxCollider>();
        }

        /// <inheritdoc />
        protected override Interactions.Interaction GetInventoryUseInteraction()
        {
            // Use is offered only until the brick has been thrown once.
            return activated ? null : new GenericInteraction(useContextHelpDLString.Value, InteractionType.USE, io, ThrowBrick);
        }

        private void ThrowBrick(GameObject activator, Interactions.Interaction interaction)
        {
            activated = true;
            _rb.useGravity = false;
            owner.animations.ShowThrow();
            // Calls Item's drop handling directly, so the brick leaves the inventory before it is
            // launched.
            base.DropCallback(activator, interaction);
            // Doubles the height, so a y of 3 becomes 6.
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y * 2,
                gameObject.transform.position.z);
            // As a trigger it passes through geometry and reports contacts through OnTriggerEnter.
            collider.isTrigger = true;
            StartCoroutine(RemoveBrick());
            StartCoroutine(MoveUp());
        }

        private IEnumerator MoveUp()
        {
            while (!remove)
            {
                yield return new WaitForSeconds(0.01f);
                // Adds 6 units per second of upward velocity at each step; the coroutine ends when
                // the object is destroyed.
                _rb.AddRelativeForce(Vector3.up * 6, ForceMode.VelocityChange);
            }
        }

        private IEnumerator RemoveBrick()
        {
            yield return new WaitForSeconds(timeToRemove);
            DestroyBrick();
        }

        /// <inheritdoc />
        protected override Interactions.Interaction GetWorldUseInteraction()
        {
            return null;
        }

        /// <inheritdoc />
        protected override Interactions.Interaction GetInventoryUseAim()
        {
            return null;
        }

        private void OnTriggerEnter(Collider other)
        {

            // The HelicopterAir component is looked up on the parent of the touched collider.
            var ctrl = other.transform.parent.gameObject.GetComponent<Assets.Scripts.Interactables.Traps.HelicopterAir>();
            if (ctrl != null)
            {
                ctrl.ReceiveDamage();
                DestroyBrick();
            }
        }

        private void DestroyBrick()
        {
            Destroy(gameObject);
        }

        
    }
}
