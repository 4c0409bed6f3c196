/*
 * A fountain that topples when used and kills non-player characters it strikes while falling.
 * ActivateTrap releases its Rigidbody with an impulse, schedules the crash sound at 1 second and
 * the dust at 1.2 seconds, and starts Disable. After 5 seconds, Disable freezes the body, closes
 * the damage window and refreshes the pathfinding graphs around the new position. Damage arrives
 * through NotifiOnTriggerEnter while the window is open.
 */
using System.Collections;
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using UnityEngine;
using Assets.Scripts.Audio;
using DG.Tweening;

namespace Interactables.Traps
{
    public class FountainFallingInteractable : TrapBase, InteractionSource, InteractableTriggerCollisionListener
    {
        public AudioBank.AudioSample CrashSound;

        public ParticleSystem dustPs;

        bool activeDamage = false;

        public bool enableDust;

        void Awake()
        {
            base.Awake();
        }

        void Update()
        {
            
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            if (isUsed)
                return new List<Interaction>();

            var list = new List<Interaction>();
            list.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, ActivateTrap));
            return list;
        }

        private void ActivateTrap(GameObject activator, Interaction interaction)
        {
            SetUsed(activator, true);
            activeDamage = true;
            // Turning kinematic off hands the body to physics; the 320 impulse points along world
            // -Z, not along the fountain's own facing.
            this.rb.isKinematic = false;
            this.rb.AddForce(-Vector3.forward * 320, ForceMode.Impulse);

            if (CrashSound != AudioBank.AudioSample.None)
            {
                // Scheduled by method name; nameof keeps the string in step with the method.
                Invoke(nameof(this.PlayCrashSound), 1f);
            }

            Invoke(nameof(this.PlayDust), 1.2f);

            StartCoroutine(Disable());
        }

        private void PlayCrashSound()
        {
            AppController.instance.audio.PlayOneShot(this.CrashSound, this.gameObject);
        }

        private void PlayDust()
        {
            if (this.enableDust && dustPs != null)
            {
                dustPs.Play();
                // A DOTween squash to 0.94, 0.95 and 0.94 over 0.2 seconds, then back to unit
                // scale over another 0.2 seconds; the return is always to (1, 1, 1), not to the
                // starting scale.
                transform.DOScale(new Vector3(.94f, .95f, .94f), .2f).SetEase(Ease.InOutSine).OnComplete(() =>
                {
                    transform.DOScale(new Vector3(1f, 1f, 1f), .2f).SetEase(Ease.InOutSine);
                });
            }
        }

        private IEnumerator Disable()
        {
            yield return new WaitForSeconds(5f);
            this.rb.isKinematic = true;
            this.activeDamage = false;

            // Bounds.Expand grows the box's size by 0.5 on each axis, so the A* graph update also
            // covers nodes just outside the collider.
            var bounds = this.GetComponent<Collider>().bounds;
            bounds.Expand(0.5f);
            AstarPath.active.UpdateGraphs(bounds);
        }

        public void NotifiOnTriggerEnter(Collider other)
        {
            if (!activeDamage)
                return;
            var characterDamaged = other.gameObject.GetComponent<CharacterHealth>();
            // The player character is excluded; any other character struck takes 200 physical
            // damage.
            if (characterDamaged != null && characterDamaged.gameObject != EpisodeController.instance.characters.GetPlayerCharacter().gameObject)
            {
                characterDamaged.ReceiveDamage(200, DamageType.PHYSICAL);
                // Making the victim's capsule a trigger stops it from physically blocking the
                // falling body or anything else.
                other.gameObject.GetComponent<CapsuleCollider>().isTrigger = true;
            }
        }

        public override void DisarmTrap()
        {
            foreach (var highlight in GetComponentsInChildren<ItemHighlight>())
                highlight.Disable();
            io.DestroyHud();
            // Disarming removes the whole fountain object instead of marking it used.
            Destroy(gameObject);
        }

        public void NotifiOnTriggerExit(Collider other)
        {

        }
    }
}
