/*
 * Turns an Explodable object into a trap that, once used, waits explosionDelay seconds, explodes
 * and alerts characters within panicRadius. GetInteractions offers a single use action until the
 * trap is used, activated or can no longer explode. ActivateTrap marks the trap used, shows the
 * damage particles with a sound, removes highlights and the HUD, and starts ExplodeAfter.
 * DisarmTrap sets the same activated flag, so no further action is offered.
 */
using System.Collections;
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using UnityEngine;
using UnityEngine.AI;
using Assets.Scripts.Audio;

namespace Interactables.Traps
{
    [RequireComponent(typeof(InteractableObject))]
    [RequireComponent(typeof(Explodable))]
    public class DelayedExplosiveTrapInteractable : TrapBase, InteractionSource
    {
        public float explosionDelay;
        public float panicRadius;

        public ParticleSystem damagePs;

        public AudioBank.AudioSample AudioOnActive;

        private bool activated;

        private Explodable explodable;

        public void Awake()
        {
            // This Awake hides TrapBase's version, so the base one is called explicitly before the
            // trap's own setup.
            base.Awake();
            explodable = GetComponent<Explodable>();
            // Arms the Explodable on load; GetInteractions reads canExplode, so clearing it
            // elsewhere withdraws the action.
            explodable.canExplode = true;
            if (damagePs != null)
            {
                damagePs.gameObject.SetActive(false);
            }
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            if (isUsed || activated || !explodable.canExplode)
                return new List<Interaction>();

            var list = new List<Interaction>();
            list.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, ActivateTrap));
            return list;
        }

        private void ActivateTrap(GameObject activator, Interaction interaction)
        {
            activated = true;
            SetUsed(activator, true);
            if (damagePs != null)
            {
                damagePs.gameObject.SetActive(true);
                // Sound plays only when damagePs is set; an unset sample is replaced by a default,
                // and the replacement stays in the field for any later use.
                if (AudioOnActive == AudioBank.AudioSample.None)
                {
                    AudioOnActive = AudioBank.AudioSample.Broken_Tech_Stuff;
                }
                AppController.instance.audio.Play(gameObject, AudioOnActive);
            }
            foreach (var highlight in GetComponentsInChildren<ItemHighlight>())
                highlight.Disable();
            io.DestroyHud();
            // The delay is read now, so changing explosionDelay afterwards does not affect this
            // countdown.
            StartCoroutine(ExplodeAfter(explosionDelay));
        }

        private IEnumerator ExplodeAfter(float explosionDelay)
        {
            yield return new WaitForSeconds(explosionDelay);
            explodable.ExplodeIfPossible();
            EpisodeController.instance.characters.AlertAllCharactersAroundPoint(transform, panicRadius);
            // Stops the object's own sounds, including the activation sound, before the explosion
            // one-shot plays at the trap's position.
            AppController.instance.audio.StopAllObjAudio(gameObject, true, FMOD.Studio.STOP_MODE.IMMEDIATE);
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Explode, transform.position);
            if (damagePs != null)
            {
                damagePs.gameObject.SetActive(false);
            }
        }

        public override void DisarmTrap()
        {
            foreach (var highlight in GetComponentsInChildren<ItemHighlight>())
                highlight.Disable();
            io.DestroyHud();
            // Does not mark the trap used; only the activated flag hides the action.
            activated = true;
            if (damagePs != null)
            {
                damagePs.gameObject.SetActive(false);
            }
        }
    }
}
