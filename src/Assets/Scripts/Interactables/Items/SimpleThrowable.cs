/*
 * Implements a throwable with optional damage, a limited number of throws and a destruction
 * effect. Start counts charges only when maxThrows is above zero. TrajectoryFinish runs when a
 * throw ends: it resets rotation and owner, triggers the explodable and damages a character that
 * was hit. Once the charges run out, it shows the particle effect and destroys the object 0.6
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Interactables.Items
{
    public class SimpleThrowable : Interactables.Items.Base.ThrowableItem
    {
        public bool dealDamage;
        public bool dealNonLethalDamage;
        public int maxThrows;
        public ParticleSystem ps;
        public Explodable explodable;
        /// <summary>
        /// False when maxThrows is zero or less, in which case the item can be thrown any number of
        /// times.
        /// </summary>
        private bool destroyable;

        private void Start()
        {
            player = GetComponentInParent<PlayerCharacter>();
            if (maxThrows > 0)
            {
                destroyable = true;
                chargesLeft = maxThrows;
            }

            if (ps != null)
            {
                ps.gameObject.SetActive(false);
            }
        }
        
        protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
        {
            return null;
        }
        
        protected override void TrajectoryFinish(Collider coll)
        {
            base.TrajectoryFinish(coll);

            RigidBodyToMove.rotation = Quaternion.identity;

            // The owner is cleared as soon as the throw ends.
            owner = null;

            if (explodable != null)
            {
                explodable.ExplodeIfPossible();
            }
                
            // A charge is spent only when the throw ended on a collider; a null collider leaves
            // the count as it was. Example: with maxThrows 3, the third hit brings the count to 0
            // and destroys the item.
            if (coll != null)
            {
                chargesLeft--;

                CharacterHealth health = coll.gameObject.GetComponent<CharacterHealth>();
                if (health != null)
                {
                    // Lethal damage takes precedence when both flags are set.
                    if (dealDamage)
                    {
                        health.ReceiveDamage(1, DamageType.PHYSICAL, false, "");
                    }
                    else if (dealNonLethalDamage)
                    {
                        health.ReceiveNonLethalDamage(10, "");
                    }
                }
            }

            if(destroyable && chargesLeft <= 0)
            {
                // With a particle system, the renderer is hidden and the effect plays during the
                // 0.6 second wait. Without one, the object stays visible until it is destroyed.
                if (ps != null)
                {
                    ps.gameObject.SetActive(true);
                    GetComponent<Renderer>().enabled = false;
                }
                StartCoroutine(DestroyThis());
            }
        }

        private IEnumerator DestroyThis()
        {
            yield return new WaitForSeconds(0.6f);
            DestroyIt();
        }
    }
}
