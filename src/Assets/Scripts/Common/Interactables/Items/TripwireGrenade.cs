/*
 * A rope-attached grenade that ignites when its rope breaks and explodes after a delay. Breaking
 * the rope calls `FireCallback`. That subscribes to explosion messages, shows the fire, makes the
 * grenade unpickable and starts a timed explosion. If an explosion message names this grenade, it
 * starts a second timed explosion with a random delay. `StunExplode` spawns the damage dealer,
 * unsubscribes and destroys the object. Destroying the object ends any other pending coroutine, so
 * whichever delay finishes first wins.
 */
namespace Interactables.Items
{
    using Assets.Scripts.Audio;
    using Interactables.Base.Interactions;
    using Interactables.Items.Base;
    using TinyMessenger;
    using UnityEngine;

    public class TripwireGrenade : AttachRopeItem
    {
        public GameObject damageDealerPrefab;
        public ParticleSystem firePs;
        private TinyMessageSubscriptionToken _onExplodeSubscriptionToken;

        /// <summary>
        /// The delay bounds for `OnExplode`. The float `Random.Range` includes both ends, so with
        /// both at 5 the delay is always 5 seconds. `FireCallback` uses only the minimum.
        /// </summary>
        public float explosionDelayMin = 5f;
        public float explosionDelayMax = 5f;

        protected override Interaction GetWorldUseInteraction()
        {
            return null;
        }

        protected virtual void OnExplode(ObjectExplodedMessage objectExplodedMessage)
        {
            // Explosion messages go to every subscriber, so messages about any other object are
            // ignored.
            if (objectExplodedMessage.explodable.gameObject != gameObject)
            {
                return;
            }

            if (firePs != null)
            {
                firePs.gameObject.SetActive(true);
                AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Bang);
            }

            StartCoroutine(ExplodeAfter(Random.Range(explosionDelayMin, explosionDelayMax)));
        }

        protected virtual void FireCallback(GameObject activator)
        {
            // The token is stored so that `StunExplode` can unsubscribe before the object is
            // destroyed.
            _onExplodeSubscriptionToken = Messenger.episode.Subscribe<ObjectExplodedMessage>(OnExplode);

            if (firePs != null)
            {
                firePs.gameObject.SetActive(true);
            }

            MakePickable(false);
            StartCoroutine(ExplodeAfter(explosionDelayMin));
        }

        System.Collections.IEnumerator ExplodeAfter(float explosionDelay)
        {
            yield return new WaitForSeconds(explosionDelay);
            StunExplode();
        }

        protected virtual void StunExplode()
        {
            if (damageDealerPrefab != null)
            {
                GameObject damageDealerObj = (GameObject)Instantiate(damageDealerPrefab, transform.position, Quaternion.identity);
                DamageDealerBase damageDealer = (DamageDealerBase)damageDealerObj.GetComponent(typeof(DamageDealerBase));
                if (damageDealer != null)
                {
                    // The user id comes from the object's own `Item` component when it has one,
                    // and is an empty string otherwise. The damage dealer gets it either way.
                    string userId = GetComponent<Item>() ? GetComponent<Item>().TwitchUserID : string.Empty;
                    damageDealer.DealDamage(userId);
                }
            }

            // Unsubscribing happens before `Destroy` so that the messenger no longer delivers
            // explosion messages to this grenade.
            Messenger.episode.Unsubscribe<ObjectExplodedMessage>(_onExplodeSubscriptionToken);
            Destroy(gameObject);
        }

        protected override void OnBreakRopeAction()
        {
            base.OnBreakRopeAction();

            FireCallback(null);
        }
    }
}
