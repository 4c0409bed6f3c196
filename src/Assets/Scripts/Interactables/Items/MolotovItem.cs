/*
 * A throwable that lights its fire particles when thrown. When its trajectory finishes, it plays a
 * bang, paints a fire puddle decal through drawer every frame for ten seconds, and then destroys
 * itself.
 */
using UnityEngine;
using Interactables.Base.Interactions;
using Interactables.Base;
using Interactables.Items.Base;

namespace Interactables.Items
{
    public class MolotovItem : ThrowableItem
    {
        public Drawer drawer;

        private EnvDecalsController decalsController;

        bool isPuddle;

        public Explodable explodable;

        public ParticleSystem psFire;

        private void Start()
        {
            player = GetComponentInParent<PlayerCharacter>();
            psFire.gameObject.SetActive(false);
        }

        public override void ThrowCallback(GameObject activator, Interaction interaction)
        {
            base.ThrowCallback(activator, interaction);
            // This resolves to the private one-argument overload below, which turns on the fire
            // particles.
            ThrowCallback(activator);
        }

        protected override void TrajectoryFinish(Collider coll)
        {
            base.TrajectoryFinish(coll);
            isPuddle = true;
            AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Bang);
            StartCoroutine(PuddleProcess());
            StartCoroutine(Waiter(10));
        }

        System.Collections.IEnumerator Waiter(float time)
        {
            yield return new WaitForSeconds(time);
            // Clearing isPuddle ends the PuddleProcess loop, and Destroy stops this object's
            // coroutines as well.
            isPuddle = false;
            Destroy(gameObject);
        }

        System.Collections.IEnumerator PuddleProcess()
        {
            while (isPuddle)
            {
                // One decal is added per frame, after rendering, for as long as the puddle lasts.
                yield return new WaitForEndOfFrame();
                drawer.AddPuddleDecal(DecalFXObj.DecalE.Fire);
            }
        }

            private void ThrowCallback(GameObject activator)
            {
                psFire.gameObject.SetActive(true);
            }

            protected override Interaction GetWorldUseInteraction()
            {
                return null;
            }
        }
    }
