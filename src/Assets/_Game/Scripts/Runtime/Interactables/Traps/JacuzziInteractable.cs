/*
 * Plays a trap animation when the trap is used and then swaps its default model for the used one.
 * ActivateTrapCor sets the animator's enable flag, waits 0.1 s before showing the particle object,
 * and waits 0.1 s more before swapping the models.
 */
using Assets.Scripts.Policies;
using Interactables.Base.Interactions;
using Interactables.Base;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Interactables.Traps
{
    public class JacuzziInteractable : TrapBase, InteractionSource
    {
        public GameObject defaultState;
        public GameObject usedState;
        public GameObject ps;

        private Animator anim;

        void Awake()
        {
            base.Awake();
            // Takes the first Animator on this object or its children; ActivateTrapCor relies on
            // it being found.
            anim = GetComponentInChildren<Animator>();       
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            // The use interaction is offered only while the trap is unused.
            if (isUsed)
            {
                return new Base.Interactions.Interaction[] { };
            }

            List<Base.Interactions.Interaction> interactions = new List<Base.Interactions.Interaction>();
            interactions.Add(new Base.Interactions.GenericInteraction(this.contextHelpDLString.Value, Interactables.Base.Interactions.InteractionType.USE, io, new Base.Interactions.GenericInteraction.InteractionActivationCallback(ActivateTrap)));

            return interactions;
        }

        private void ActivateTrap(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            Debug.Log("test jacuzzi");
            StartCoroutine(ActivateTrapCor());
        }

        IEnumerator ActivateTrapCor() {

            // The total delay from activation to the model swap is 0.2 s.
            anim.SetBool("enable", true);

            yield return new WaitForSeconds(0.1f);

            ps.SetActive(true);

            yield return new WaitForSeconds(0.1f);

            defaultState.SetActive(false);
            usedState.SetActive(true);

        }
    }
}
