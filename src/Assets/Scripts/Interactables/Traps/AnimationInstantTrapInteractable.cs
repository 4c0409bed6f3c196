/*
 * A one-shot trap. A single use plays the Activate animation, removes its HUD, disables its box
 * collider and plays a crash sound. The child damage triggers start deactivated and are switched
 * by the public EnableTrigers and DisableTriggers, while DealDamage fires the child explosion
 * slot; none of these is called inside the class. Disarming switches everything off and destroys
 * the trap object.
 */
using Interactables.Base;
using Interactables.Traps;
using System.Collections.Generic;
using UnityEngine;
using Interactables.Base.Interactions;
using Interactables.Base.Highlighting;
using Interactables.Base.Traps;
using Ui;
using Assets.Scripts.Interactables.Traps.DamageTriggers;
using Assets.Scripts.Audio;
using Assets.Scripts.Themes;
using Assets.Scripts.Messaging;
using Assets.Scripts.Interactables.Traps;
using PigeonCoopToolkit.AllTheTags;
using DG.Tweening;
using Assets.Scripts.Interactables.Items;

namespace Interactables.Traps
{
    [RequireComponent(typeof (InteractableObject))]
    public class AnimationInstantTrapInteractable: TrapBase, InteractionSource
    {
        private Animator _anim;
        private bool _activated = false;

        private ExplosionDamageDealerSlot _damageDealerSlot;
        private DamageTrigger[] _damageTriggers;
        private DynamicLocalizedString useContextHelpDLString;
        private BoxCollider _collider;

        /// <summary>
        /// Caches the components the other methods rely on, and deactivates every child
        /// DamageTrigger so the trap deals no damage until EnableTrigers runs.
        /// </summary>
        public void Awake()
        {
            base.Awake();
            _anim = GetComponent<Animator>();
            _collider = GetComponent<BoxCollider>();
            _damageDealerSlot = GetComponentInChildren<ExplosionDamageDealerSlot>();
            _damageTriggers = GetComponentsInChildren<DamageTrigger>();

            foreach (DamageTrigger trigger in _damageTriggers)
            {
                trigger.Deactivate();
            }

            useContextHelpDLString = new DynamicLocalizedString(contextHelp, LocalizationStrings.Category_Interactable);
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            // Once activated, no interaction is offered, which makes the trap single-use.
            if (_activated)
            {
                return new List<Interaction>();
            }

            List<Interaction> interactions = new List<Interaction> {
                new GenericInteraction(useContextHelpDLString.Value, InteractionType.USE, io, ActivateTrap, 0)
            };

            return interactions;
        }

        private void ActivateTrap(GameObject activator, Interaction interaction)
        {
            // After this, GetInteractions returns an empty list for every later query.
            io.DestroyHud();
            _activated = true;
            _anim.SetTrigger("Activate");
            _collider.enabled = false;

            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.BoxCrash, activator.transform.position);
        }

        public void EnableTrigers()
        {
            foreach (DamageTrigger trigger in _damageTriggers)
            {
                trigger.Activate();
            }
        }

        public void DisableTriggers()
        {
            foreach (DamageTrigger trigger in _damageTriggers)
            {
                trigger.Deactivate();
            }
        }

        public override void DisarmTrap()
        {
            // Highlights are looked up at call time, so children added after Awake are covered as
            // well.
            foreach (ItemHighlight itemHighlight in GetComponentsInChildren<ItemHighlight>())
            {
                itemHighlight.Disable();
            }
            io.DestroyHud();
            DisableTriggers();

            Destroy(gameObject);
        }

        public void DealDamage()
        {
            // The explosion comes from the child slot found in Awake; the highlights are then
            // turned off so the spent trap no longer stands out.
            _damageDealerSlot.DealDamage(null, string.Empty);
            foreach (ItemHighlight itemHighlight in GetComponentsInChildren<ItemHighlight>())
            {
                itemHighlight.Disable();
            }
        }
    }
}
