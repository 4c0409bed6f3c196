/*
 * Offers a context action that hurts the first active character within 4 units and then fades in a
 * body sprite. GetInteractions offers the action only while TriggerController reports a trigger
 * entry, such a character exists and the chamber is unused. PushVictimCallback runs Act on that
 * character and starts ShowBody, which sets _use so the action is never offered again. Act chooses
 * between annihilation and fixed damage, depending on what the stored user is carrying.
 */
using System.Collections;
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using UnityEngine;

namespace Interactables.Traps
{
    public class CryoChamber : MonoBehaviour, InteractionSource
    {
        public string trapContextHelp;

        public BoxCollider trigger;

        public SpriteRenderer sprite;

        public TriggerController TriggerController;

        private CharacterBase currentUser;

        private InteractableObject _io;

        private bool _pushVictim;

        private bool _use = false;

        private int _damage = 110;

        public void Awake()
        {
            _io = GetComponent<InteractableObject>();
            if (trigger == null)
                Debug.LogWarning("No trigger is attached to this Trap " + gameObject.name);
            trigger.isTrigger = true;
            // Replaces the serialized key with its localized text once, so every later read uses
            // the translated string.
            trapContextHelp = Ui.LocalizationStrings.Get(trapContextHelp, Ui.LocalizationStrings.Category_Interactable);
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user = null)
        {
            if (!TriggerController.isTriggerEnter || GetOutlinedCharacter() == null || _use)
                return new List<Interaction>();

            // Remembered for Act, which checks this user's carrier rather than the activator
            // passed to the callback.
            currentUser = user;
            var list = new List<Interaction>();
            list.Add(new GenericInteraction(trapContextHelp, InteractionType.USE, _io, PushVictimCallback));
            return list;
        }

        void PushVictimCallback(GameObject activator, Interaction interaction)
        {
            _pushVictim = true;
            var character = GetOutlinedCharacter();
            if (character != null)
            {
                Act(character);
                // Cleared only when a victim was found; otherwise _pushVictim stays true.
                _pushVictim = false;
            }

            StartCoroutine(ShowBody());
        }

        IEnumerator ShowBody()
        {
            // Setting _use before the first wait blocks GetInteractions straight away.
            _use = true;
            while (true)
            {
                // Alpha rises by 0.2 every 0.2 seconds, so from 0 it reaches 1 after five ticks,
                // about one second; the loop has no exit of its own.
                yield return new WaitForSeconds(0.2f);
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a + 0.2f);
            }
        }

        public CharacterBase GetOutlinedCharacter()
        {
            // Takes the first candidate in the order the radius query returns and skips characters
            // without an active interactable; null means no character qualifies.
            var charactersInRadius = EpisodeController.instance.characters.GetAllCharactersInRadius(transform, 4);
            foreach (var ch in charactersInRadius)
            {
                if (ch.interactable == null || !ch.interactable.isActive)
                    continue;
                return ch;
            }

            return null;
        }

        private void Act(CharacterBase ch)
        {
            // If a liftable is carried, it is dropped and the victim is annihilated, while
            // carrying with no current liftable does nothing; otherwise the victim takes 110
            // physical damage.
            if (currentUser.carrier.IsCarrying())
            {
                var liftable = currentUser.carrier.CurrentLiftable;
                if (liftable == null)
                    return;
                currentUser.carrier.Drop();
                ch.health.Anihilate(true);
            }
            else
            {
                ch.health.ReceiveDamage(_damage, DamageType.PHYSICAL);
            }
        }
    }
}
