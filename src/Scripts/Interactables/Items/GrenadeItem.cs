/*
 * A throwable that is armed by being thrown. ThrowCallback runs the base throw and then
 * FireCallback, which subscribes to ObjectExplodedMessage, shows the fire particles, makes the
 * grenade unpickable and schedules StunExplode after explosionDelayMin. An explosion message that
 * names this object schedules a further blast with a random delay and plays a bang. StunExplode
 * spawns the damage dealer under the item's TwitchUserID, unsubscribes and destroys the object.
 * Gas grenades are destroyed after 9 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using static Assets.Scripts.Audio.AudioBank;
using Assets.Scripts.Controllers.Connotations;
using Assets.Scripts.Extensions;
using Assets.Scripts.Messages;
using Integrations.AlienFx;
using Integrations.AlienFx.Scenarios;
using Interactables;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using UnityEngine;

namespace Interactables.Items
{
 public class GrenadeItem : ThrowableItem
    {
        public delegate void OnExploded();
        public OnExploded onExploded;
        public float explosionDelayMin = 5.0f;
        public float explosionDelayMax = 5.0f;
        public GameObject damageDealerPrefab;
        public ParticleSystem firePs;
        private TinyMessenger.TinyMessageSubscriptionToken _onExplodeSubscriptionToken;

        public void Start()
        {

            if (firePs != null)
            {
                firePs.gameObject.SetActive(false);
            }

            // Caches the PlayerCharacter found on this object or a parent into the player field.
            player = GetComponentInParent<PlayerCharacter>();
        }
        

        /// <summary>
        /// Reacts only while the subscription from FireCallback is active, which means only after a
        /// throw.
        /// </summary>
        protected virtual void OnExplode(ObjectExplodedMessage objectExplodedMessage)
        {
            if (objectExplodedMessage.explodable.gameObject != gameObject)
            {
                return;
            }

            if (firePs != null)
            {
                firePs.gameObject.SetActive(true);
                AppController.instance.audio.PlayOneShot(AudioSample.Bang);
            }

            // The float overload of Random.Range can return either bound, so the defaults of 5 and
            // 5 give a 5-second delay.
            StartCoroutine(ExplodeAfter(Random.Range(explosionDelayMin, explosionDelayMax)));
        }

        protected virtual void FireCallback(GameObject activator)
        {
            // The subscription is taken only when the grenade is armed, so grenades that have not
            // been thrown ignore explosion messages.
            _onExplodeSubscriptionToken = Messenger.episode.Subscribe<ObjectExplodedMessage>(OnExplode);

            if (firePs != null)
            {
                firePs.gameObject.SetActive(true);
            }

            MakePickable(false);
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
                DamageDealerBase damageDealer = ex.GetComponent(typeof (DamageDealerBase)) as DamageDealerBase;
                if (damageDealer != null)
                {
                    string twitchUserID = GetComponent<Item>() ? GetComponent<Item>().TwitchUserID : string.Empty;
                    damageDealer.DealDamage(twitchUserID);
                }
            }

            Messenger.episode.Unsubscribe<ObjectExplodedMessage>(_onExplodeSubscriptionToken);

            // The name match is case-sensitive: an ItemName of "SmokeGas" keeps the object for 9
            // seconds, while "gas grenade" is destroyed at once.
            if (ItemName.Contains("Gas"))
            {
                StartCoroutine(DelayedDestroy());
                return;
            }
            
            Destroy(gameObject);
        }

        IEnumerator DelayedDestroy()
        {
            yield return new WaitForSeconds(9f);
            Destroy(gameObject);
        }

        public override void ThrowCallback(GameObject activator, Interaction interaction)
        {
            base.ThrowCallback(activator, interaction);
            FireCallback(activator);
        }

        protected override Interaction GetWorldUseInteraction()
        {
            // A grenade has no world use and is armed only by throwing it.
            return null;
        }
    }
}
