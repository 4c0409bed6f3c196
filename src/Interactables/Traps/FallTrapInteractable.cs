/*
 * A one-shot trap that, when used, plays an animation whose break step damages everything
 * overlapping the trigger box. GetInteractions offers a use action until the trap is used.
 * ActivateTrap marks the trap used, removes highlights and the HUD, and fires the IsActive
 * animator trigger. AnimationBreakTrigger plays the particles and sound and deals 5 physical
 * damage through SetDamage.
 */
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using UnityEngine;
using UnityEngine.Rendering;
using Assets.Scripts.Audio;

namespace Interactables.Traps
{
    [RequireComponent(typeof(Animator))]
    public class FallTrapInteractable : TrapBase, InteractionSource
    {
        public ParticleSystem damagePs;
        public BoxCollider trigger;

        public AudioBank.AudioSample audioSample;

        private Animator animator;

        private int damage = 5;

        public void Awake()
        {
            base.Awake();
            animator = GetComponent<Animator>();
            if (trigger == null)
                Debug.LogWarning("No trigger is attached to this Trap " + gameObject.name);   
            // The box is made a trigger so it only marks the damage area and does not block
            // movement.
            trigger.isTrigger = true;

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
            // Guards against a second callback arriving after the trap was already used.
            if (isUsed)
                return;
            SetUsed(activator,true);
            foreach (var highlight in GetComponentsInChildren<ItemHighlight>())
                highlight.Disable();
            io.DestroyHud();
            animator.SetTrigger("IsActive");
        }

        private void AnimationBreakTrigger()
        {
            if (damagePs != null)
                damagePs.Play();
            SetDamage(trigger);
            AppController.instance.audio.PlayOneShot(audioSample, gameObject.transform.position);
        }

        private void SetDamage(BoxCollider areaDamage)
        {
            // Half of size gives the half extents, so a size of (4, 2, 4) tests 2, 1 and 2 units
            // around the collider's transform position, turned by its rotation.
            Collider[] damagedList = Physics.OverlapBox(areaDamage.transform.position, areaDamage.size / 2, areaDamage.transform.rotation);
            foreach (var character in damagedList)
            {
                // Each overlapping collider whose own GameObject has CharacterHealth deals damage,
                // so a character with several such colliders is hit once per collider.
                var characterDamaged = character.gameObject.GetComponent<CharacterHealth>();
                if (characterDamaged == null)
                    continue;
                characterDamaged.ReceiveDamage(damage, DamageType.PHYSICAL);
            }
        }
    }
}
