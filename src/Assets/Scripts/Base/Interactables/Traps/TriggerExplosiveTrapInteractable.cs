/*
 * Trap that explodes after use when either waitTime seconds pass or an Actor-layer collider is
 * within radiusTriggered after a three-second grace period. ActivateTrap starts both coroutines.
 * Explosion guards itself with the explode flag, so whichever arrives second does nothing, and
 * WaitTimer also stops the polling coroutine. The blast alerts characters within panicRadius and
 * leaves a fire decal.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Audio;
using Interactables.Base;
using Interactables.Base.Interactions;
using UnityEngine;

namespace Interactables.Traps
{
    [RequireComponent(typeof(InteractableObject))]
    [RequireComponent(typeof(Explodable))]
    public class TriggerExplosiveTrapInteractable : TrapBase, InteractionSource
    {
        public float                            waitTime;
        public float                            panicRadius;
        public float radiusTriggered;
        public ParticleSystem                   damagePs;
        public AudioBank.AudioSample            AudioOnActive;
        public int destroid;
        public                            Drawer                     DrawerObj;
        private bool                      activated;

        private                   Explodable explodable;
        private                   bool       explode;
        private                   Coroutine  checkNpcCoroutine;
        
        /// <summary>
        /// A Drawer is added and initialized when none is assigned, because Explosion always uses
        /// DrawerObj. damagePs must be assigned, and it stays hidden until activation.
        /// </summary>
        public void Awake()
        {
            base.Awake();
            explodable = GetComponent<Explodable>();

            if (DrawerObj == null)
            {
                DrawerObj = gameObject.AddComponent<Drawer>();
                DrawerObj.Init();
            }
            
            damagePs.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// activated is set on first use, after which no interaction is offered.
        /// </summary>
        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            if (activated)
            {
                return new List<Interaction>();
            }

            var interactions = new List<Interaction>();

            interactions.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io,
                    (activator, interaction) => ActivateTrap(activator, interaction)));

            return interactions;
        }

        private void ActivateTrap(GameObject activator, Interaction i)
        {
            Debug.Log("ACTIVATE");
            activated = true;
            damagePs.gameObject.SetActive(true);

            foreach (var itemHighlight in GetComponentsInChildren<ItemHighlight>())
            {
                itemHighlight.Disable();
            }

            io.DestroyHud();

            // A sample left at None falls back to the broken-tech sound.
            if (AudioOnActive == AudioBank.AudioSample.None)
            {
                AudioOnActive = AudioBank.AudioSample.Broken_Tech_Stuff;
            }

            AppController.instance.audio.Play(gameObject, AudioOnActive);

            StartCoroutine(WaitTimer(waitTime));
            checkNpcCoroutine = StartCoroutine(CheckNpcInTrigger());
        }

        private IEnumerator WaitTimer(float explosionDelay)
        {
            yield return new WaitForSeconds(explosionDelay);
            Explosion();
            if (checkNpcCoroutine != null)
            {
                StopCoroutine(checkNpcCoroutine);
            }

        }
        
        /// <summary>
        /// True when at least one Actor-layer collider overlaps a sphere of radiusTriggered around
        /// the trap. Each name found is logged.
        /// </summary>
        private bool IsAnyNpcInTrigger()
        {
           Collider[] col =  Physics.OverlapSphere(transform.position, radiusTriggered, LayerMask.GetMask("Actor"));
           col.ToList().ForEach(e => {Debug.Log(e.name); });
           return col.Length>0;
        }
        
        
        /// <summary>
        /// Waits three seconds, then checks ten times per second until an actor is in range.
        /// </summary>
        private IEnumerator CheckNpcInTrigger()
        {
            yield return new WaitForSeconds(3);

            destroid = destroid + 1;

            while (IsAnyNpcInTrigger() == false)
            {
                yield return new WaitForSeconds(.1f);
            }
            Explosion();
        }

        /// <summary>
        /// The body runs only once, because a later call from the other coroutine finds explode
        /// already true. Object audio stops immediately before the explosion sound plays at the
        /// trap's position.
        /// </summary>
        private void Explosion()
        {
            if (explode == false)
            {
                explode = true;
                explodable.canExplode = true;
                explodable.ExplodeIfPossible();
                DrawerObj.ChangeByImpact(DecalFXObj.DecalE.Fire);
                EpisodeController.instance.characters.AlertAllCharactersAroundPoint(transform, panicRadius);

                AppController.instance.audio.StopAllObjAudio(gameObject, true, FMOD.Studio.STOP_MODE.IMMEDIATE);
                AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Explode, transform.position);
                damagePs.gameObject.SetActive(false);
            }
        }

    }
}
