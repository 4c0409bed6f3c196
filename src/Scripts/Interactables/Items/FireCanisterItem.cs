/*
 * A canister that is lit and then explodes after a delay. It can be lit by its world interaction,
 * by using it from the inventory (which also drops it), or by an ObjectExplodedMessage that names
 * this object, received through a subscription made in Awake. Lighting sets _lightUp, shows the
 * fire particles and schedules ActualExplode. The blast alerts characters within panicRadius,
 * spawns the damage dealer, calls onExploded, replaces the object's audio with an explosion sound,
 * unsubscribes and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using static Assets.Scripts.Audio.AudioBank;
using Assets.Scripts.Extensions;
using Assets.Scripts.Messages;
using Interactables.Base.Interactions;
using Interactables.Cameras;
using Interactables.Items.Base;
using UnityEngine;



namespace Interactables.Items
{
    public class FireCanisterItem : Item
    {
        public delegate void OnExploded();
        public OnExploded onExploded;
        public float panicRadius = 5.0f;
        public string fireContextHelp;
        public float explosionDelayMin = 5.0f;
        public float explosionDelayMax = 5.0f;
        public GameObject damageDealerPrefab;
        public ParticleSystem firePs;
        
        private Ui.DynamicLocalizedString fireContextHelpDLString;
        private bool _lightUp;
        private TinyMessenger.TinyMessageSubscriptionToken _onExplodeSubscriptionToken;

        public override void Awake()
        {
            base.Awake();

            // firePs must be assigned, because Awake, OnExplode and FireCallback use it without a
            // null test.
            firePs.gameObject.SetActive(false);

            _onExplodeSubscriptionToken = Messenger.episode.Subscribe<ObjectExplodedMessage>(OnExplode);
            fireContextHelpDLString = new Ui.DynamicLocalizedString(fireContextHelp, Ui.LocalizationStrings.Category_Interactable);
        }
        
        private void OnExplode(ObjectExplodedMessage objectExplodedMessage)
        {
            // The message goes out on the shared episode channel, so each canister ignores
            // explosions of other objects.
            if (objectExplodedMessage.explodable.gameObject != gameObject)
            {
                return;
            }

            _lightUp = true;
            firePs.gameObject.SetActive(true);
            // A chain-reaction light picks a random delay. The float overload of Random.Range can
            // return either bound, so the equal defaults give exactly 5 seconds.
            StartCoroutine(ExplodeAfter(Random.Range(explosionDelayMin, explosionDelayMax)));
        }
        
        private void FireCallback(GameObject activator, Interaction interaction)
        {
            _lightUp = true;
            AppController.instance.audio.Play(gameObject, AudioSample.Fire, false);
            firePs.gameObject.SetActive(true);
            MakePickable(false);
            // A manual light always waits explosionDelayMin.
            StartCoroutine(ExplodeAfter(explosionDelayMin));
        }

        private IEnumerator ExplodeAfter(float explosionDelay)
        {
            yield return new WaitForSeconds(explosionDelay);
            ActualExplode();
        }

        private void ActualExplode()
        {
            // Alerting, damage and onExploded happen only when a prefab is set. The audio change,
            // the unsubscribe and the destroy happen in every case.
            if (damageDealerPrefab != null)
            {
                EpisodeController.instance.characters.AlertAllCharactersAroundPoint(transform, panicRadius);

                GameObject ex = Instantiate(damageDealerPrefab, transform.position, Quaternion.identity);
                DamageDealerBase damageDealer = ex.GetComponent(typeof (DamageDealerBase)) as DamageDealerBase;
                if (damageDealer != null)
                {
                    // The damage is dealt with an empty user id.
                    damageDealer.DealDamage(string.Empty);
                }
                
                if (onExploded != null)
                {
                    onExploded();
                }
            }
            
            AppController.instance.audio.StopAllObjAudio(this.gameObject);
            AppController.instance.audio.PlayOneShot(AudioSample.Explode);

            // Ends the subscription taken in Awake before the object is destroyed.
            Messenger.episode.Unsubscribe<ObjectExplodedMessage>(_onExplodeSubscriptionToken);

            Destroy(gameObject);
        }

        protected override Interaction GetInventoryUseInteraction()
        {
            return new GenericInteraction(fireContextHelpDLString.Value, InteractionType.USE_ITEM, io, FireCallbackFromInventory);
        }
        
        private void FireCallbackFromInventory(GameObject activator, Interaction interaction)
        {
            FireCallback(activator, interaction);
            // The canister is lit first and then dropped from the owner's hands through the base
            // drop path.
            DropCallback(activator, interaction);
        }
        
        protected override Interaction GetInventoryUseAim()
        {
            return null;
        }

        protected override Interaction GetWorldUseInteraction()
        {
            // Once the canister is lit, the world offers no interaction, so it cannot be lit twice
            // from the world.
            return _lightUp
                ? null
                : new GenericInteraction(fireContextHelpDLString.Value, InteractionType.USE, io, FireCallback);
        }
    }
}
