/*
 * Throwable bait that lures actors into new AI behaviours after it lands. Throwing starts a delay
 * of activationDelay, after which Update fires AttractCharacters every activationDelay seconds.
 * Each call hands nearby actors that can see the bait a configured behaviour. If brokable, the end
 * of its trajectory breaks it into glass particles and oil puddle decals. Picking it up again
 * stops all of this.
 */
using Assets.Scripts.Characters.Actors.Modifiers;
using Assets.Scripts.TwitchControllers;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Interactables.Items
{
    public class BaitItem : ThrowableItem
    {
        public bool brokable = true;
        /// <summary>
        /// Each config supplies a tag filter, a maximum count, an FSM and its resetAfter value for
        /// AttractCharacters.
        /// </summary>
        public List<ChangeFSMDamageDealerModifier.Config> configs;
        public float radius;
        /// <summary>
        /// Used twice: as the wait after the throw before the bait activates, and as the interval
        /// between attractions.
        /// </summary>
        public float activationDelay;
        public Drawer drawer;
        public ParticleSystem glassPs;


        private bool _active;
        private float _timer;
        private Renderer render;
        private Rigidbody rb;
        private bool isPuddle;
        private bool isBroked;

        private void Start()
        {
            _active = false;
            if (glassPs != null)
                glassPs.gameObject.SetActive(false);
          
            render = GetComponent<Renderer>();
            rb = GetComponent<Rigidbody>();
            player = GetComponentInParent<PlayerCharacter>();
            
        }

        private IEnumerator PuddleProcess()
        {
            while (isPuddle)
            {
                yield return new WaitForEndOfFrame();
                drawer.AddPuddleDecal(DecalFXObj.DecalE.Oil);
            }
        }

        public override void ThrowCallback(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            base.ThrowCallback(activator, interaction);
            // Activation is delayed by a coroutine, so Update does nothing until it sets _active.
            StartCoroutine(DelayedBaitActivation());
        }

        protected override void TrajectoryFinish(Collider coll)
        {
            base.TrajectoryFinish(coll);
            if(brokable)
                Broke();
        }

        private IEnumerator DelayedBaitActivation()
        {
            yield return new WaitForSeconds(activationDelay);
            _active = true;
        }

        protected override void PickupCallBack(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            _active = false;
            // Stopping all coroutines also cancels a pending activation and any running puddle
            // loop.
            StopAllCoroutines();
            _timer = 0.0f;
            base.PickupCallBack(activator, interaction);
        }

        private IEnumerator Waiter(float time)
        {
            yield return new WaitForSeconds(time);
            isPuddle = false;
        }
        private void Broke()
        {
            if (isBroked)
                return;

            isBroked = true;
            isPuddle = true;
            render.enabled = false;
            rb.isKinematic = true;
            if (glassPs != null)
                glassPs.gameObject.SetActive(true);

            // Without a drawer, no puddle is painted and isPuddle stays true.
            if (drawer != null)
            {
                StartCoroutine(PuddleProcess());
                StartCoroutine(Waiter(10.0f));
            }
            pickupInteraction = null;
        }
      
        protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
        {
            return null;
        }

        private void Update()
        {
            if (!_active) return;

            // Time carries over between pulses. With activationDelay 2, the first pulse comes once
            // _timer reaches 2, and the subtraction keeps any remainder. With a delay of 0, a
            // pulse fires every frame.
            if (_timer < activationDelay)
            {
                _timer += Time.deltaTime;
            }
            else
            {
                _timer -= activationDelay;
                AttractCharacters();
            }
        }

        protected void AttractCharacters()
        {
            // Only actors in radius that can see the bait's center point are candidates.
            var allCharacters = EpisodeController.instance.characters.GetAllActorsInRadius(this.transform, radius).Where(a => a.sensor.CanSeePoint(GetCenterPoint())).ToList();

            foreach (var config in configs)
            {
                // Every config starts from the full visible list; filtering builds new lists, so
                // allCharacters is not changed. An actor matching several configs gets a new
                // behaviour once per config, in config order.
                var characters = allCharacters;
                if (config.tagFilter.Trim() != string.Empty)
                    characters = characters.Where(a => AllTheTags.HasTag(a.gameObject, config.tagFilter)).ToList();

                characters = characters.Where(a => !AllTheTags.HasTag(a.gameObject, "POLICE") && !AllTheTags.HasTag(a.gameObject, "LOCKED")).ToList();
                // A positive maxAmount caps the count, and anything else takes everyone. For
                // example, maxAmount 3 with 5 candidates affects the first 3 in list order.
                int max = config.maxAmount > 0 ? Mathf.Clamp(config.maxAmount, 0, characters.Count) : characters.Count;
                for (int index = 0; index < max; index++)
                {
                    // The bait is written to the actor's blackboard before the new behaviour is
                    // set.
                    characters[index].GetComponent<ActorAi>().owner.blackboard.SetValue("baitItem", this);
                    characters[index].GetComponent<ActorAi>().SetNewBehavior(config.fsm, config.resetAfter, true);
                }
            }
        }
    }
}
