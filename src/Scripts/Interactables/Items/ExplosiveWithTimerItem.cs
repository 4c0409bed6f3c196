/*
 * An explosive that is armed from the world. Its use interaction starts the TimerComponent on the
 * same object, and when that timer finishes the item shows its fire particles, becomes unpickable
 * and waits explosionDelayMin seconds. It then spawns damageDealerPrefab at its position, lets the
 * DamageDealerBase deal damage under the item's TwitchUserID, and destroys itself. FireCallback
 * and StunExplode are virtual, so subclasses can replace the lit step and the blast step.
 */
using System.Collections;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using UnityEngine;

namespace Interactables.Items
{
    public class ExplosiveWithTimerItem : Item
    {
        public delegate void OnExploded();
        public float explosionDelayMin = 5.0f;
        public float explosionDelayMax = 5.0f;
        public GameObject damageDealerPrefab;
        public ParticleSystem firePs;
        public OnExploded onExploded;
        private Actor targetActor;
        private TimerComponent timerComp;
        
        public override void Awake()
        {
            base.Awake();

            if (firePs != null)
            {
                firePs.gameObject.SetActive(false);
            }

            // A TimerComponent must be on this object. Explode is subscribed once here, so every
            // finish of the timer starts the lit sequence.
            timerComp = GetComponent<TimerComponent>();
            timerComp.onTimerFinish += Explode;
        }

        protected override Interaction GetInventoryUseInteraction()
        {
            return null;
        }

        void Use(GameObject activator, Interaction interaction, Actor target)
        {
            
        }

        protected override Interaction GetWorldUseInteraction()
        {
            return new GenericInteraction(useContextHelpDLString.Value, InteractionType.USE, this.io, Activate);
        }

        protected override Interaction GetInventoryUseAim()
        {
            return null;
        }
        
        void Activate(GameObject activator, Interaction interaction)
        {
            Debug.Log("Activate");
            timerComp.ActivateTimer();
        }

        private void Explode()
        {
           FireCallback();
        }

        protected virtual void FireCallback()
        {
            if (firePs != null)
            {
                firePs.gameObject.SetActive(true);
            }

            MakePickable(false);
            // Only the minimum delay is used. With the default 5 the blast comes 5 seconds after
            // the timer ends.
            StartCoroutine(ExplodeAfter(explosionDelayMin));
        }

        private IEnumerator ExplodeAfter(float explosionDelay)
        {
            yield return new WaitForSeconds(explosionDelay);
            StunExplode();
        }

        protected virtual void StunExplode()
        {
            if (damageDealerPrefab != null)
            {
                GameObject ex = Instantiate(damageDealerPrefab, transform.position, Quaternion.identity);
                DamageDealerBase damageDealer = ex.GetComponent(typeof(DamageDealerBase)) as DamageDealerBase;
                if (damageDealer != null)
                {
                    // Uses the Item component on this object when one is present, and an empty id
                    // otherwise.
                    string twitchUserID = GetComponent<Item>() ? GetComponent<Item>().TwitchUserID : string.Empty;
                    damageDealer.DealDamage(twitchUserID);
                }
            }

            // The object is destroyed even when no prefab or damage dealer is set.
            Destroy(gameObject);
        }
    }
}
