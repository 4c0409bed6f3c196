/*
 * Launchable penguin trap: using it disables the interaction collider, sets the animator's enable
 * flag and, after a 0.2 second delay, slides the rigidbody left at speed until a 10 second
 * coroutine destroys the object. While it moves, trigger notifications forwarded from a listener
 * deal 10000 non-lethal damage to any character with CharacterHealth and play the particle system.
 * DisarmTrap stops the sliding and removes highlights and the HUD.
 */
using System.Collections;
using System.Collections.Generic;
using Interactables.Base.Interactions;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using UnityEngine.Events;

namespace Interactables.Traps
{
    public class PinguineInteractable : TrapBase, InteractionSource, InteractableTriggerCollisionListener
    {
        public ParticleSystem ps;
        public float speed;
        private Animator anim;
        private BoxCollider _interactCollider;
        private bool launchPinguine;
        private Coroutine cor;
        private float moveDelayTime;

        private void Awake()
        {
            base.Awake();
            anim = GetComponent<Animator>();
            _interactCollider = GetComponent<BoxCollider>();
        }

        private void LateUpdate()
        {
            // The timer runs every frame but is reset to zero on launch, so the 0.2 s delay counts
            // from activation.
            moveDelayTime += Time.deltaTime;
            if (launchPinguine && moveDelayTime > 0.2f)
                rb.MovePosition(rb.position + Vector3.left * Time.deltaTime * speed);
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            var listInteraction = new List<Interaction>();

            listInteraction.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io,
                LaunchPinguineHandler));
            return listInteraction;
        }

        private void LaunchPinguineHandler(GameObject activator, Interaction interaction)
        {
            launchPinguine = true;
            _interactCollider.enabled = false;
            anim.SetBool("enable", true);
            cor = StartCoroutine(Disable());
            moveDelayTime = 0;
        }

        private IEnumerator Disable()
        {
            yield return new WaitForSeconds(10);
            launchPinguine = false;
            Destroy(gameObject);
        }

        public void NotifiOnTriggerEnter(Collider other)
        {
            CharacterHealth health = other.gameObject.GetComponent<CharacterHealth>();
            if (health != null)
            {
                health.ReceiveNonLethalDamage(10000, TwitchUserID);
                ps.Play();
            }
        }

        public void NotifiOnTriggerExit(Collider other)
        {
        }

        public override void DisarmTrap()
        {
            base.DisarmTrap();
            launchPinguine = false;
            foreach (ItemHighlight highlight in GetComponentsInChildren<ItemHighlight>())
                highlight.Disable();
            if (io != null)
                io.DestroyHud();
            Disable();
        }
    }
}
