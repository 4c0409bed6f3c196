/*
 * A throwable lighter. Using it from the inventory shows sparks and, with probability chanse,
 * applies the sparksSource impact through DrawerObj. Throwing it turns on its fire particles and
 * applies the same impact two seconds later. Start hides the fire particles and caches the sparks
 * renderer, the decal controller and the player found in the parents.
 */
using UnityEngine;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using Ui;

namespace Interactables.Items
{
    public class LighterItem : ThrowableItem
    {
        public delegate void OnExploded();
        public OnExploded onExploded;

        public ParticleSystem firePs;
        public ParticleSystem sparksPs;
        Renderer sparksRender;
        public Drawer DrawerObj;
        public float chanse = 0.3f;
        public DecalFXObj.DecalE sparksSource = DecalFXObj.DecalE.Fire;

        public void Start()
        {
            if(firePs != null)
            {
                firePs.gameObject.SetActive(false);
            }
            sparksRender = sparksPs.GetComponent<Renderer>();

            decalsController = (EnvDecalsController)FindObjectOfType(typeof(EnvDecalsController));
            player = GetComponentInParent<PlayerCharacter>();
        }

        private TinyMessenger.TinyMessageSubscriptionToken _onExplodeSubscriptionToken;

        EnvDecalsController decalsController;

        protected override  Interaction GetInventoryUseInteraction()
        {
            var interaction = base.GetInventoryUseInteraction();
            // The base throwable interaction takes priority. Only when it returns null does use
            // fall back to UseItemCallBack.
            if(interaction == null)
                return new GenericInteraction(useContextHelpDLString.Value, InteractionType.USE_ITEM, null, UseItemCallBack, 0);
            return interaction;
            
        }

        void UseItemCallBack(GameObject activator, Interaction interaction)
        {
            // This succeeds in about that fraction of uses, for example 30% with the default 0.3.
            // Sparks play on every use either way.
            if(Random.Range(0,1f) < chanse)
            {
                SetFire();
            }
            sparksRender.enabled = true;
            sparksPs.Play();
            
        }

        /// <summary>
        /// Virtual, so derived lighters can change what happens when the lighter is thrown.
        /// </summary>
        protected virtual void FireCallback(GameObject activator)
        {
            if (firePs != null)
            {
                firePs.gameObject.SetActive(true);
            }
            StartCoroutine(ExplodeAfter());
        }

        System.Collections.IEnumerator ExplodeAfter()
        {
            // WaitForSeconds uses scaled time, so slowed time lengthens this delay.
            yield return new WaitForSeconds(2f);
            SetFire();
        }

        void SetFire()
        {
            DrawerObj.ChangeByImpact(sparksSource);
        }

        public override void ThrowCallback(GameObject activator, Interaction interaction)
        {
            base.ThrowCallback(activator, interaction);
            FireCallback(activator);
        }
        protected override Interaction GetWorldUseInteraction()
        {
            return null;
        }
    }
}
