/*
 * Lets the user feed a nearby character into a grinder. The interaction is offered only while
 * TriggerController reports an entry and a character with an interactable component is within 4
 * units. Using it drops and removes a carried body, or, with nothing carried, deals 110 physical
 * damage to that nearby character and removes it. In both cases a front blood burst plays,
 * followed by bloodCount blood strikes 0.05 s apart. GetInteractions must run before the callback,
 * because it stores the user that Act reads.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using Fungus;
using Ui;
using Assets.Scripts.Misc.EmmiterPool;
using Assets.Scripts.PlayerCharacterScripts;
using Interactables.Traps;
using Interactables.Base.Interactions;
using Interactables.Base;
using DranenorGames.CodeZapperUtils.RuntimeDebugTool.Debugger.Values;

namespace Interactables.Traps
{
    public class MeatGrinder:TrapBase,InteractionSource
    {
        public string trapContextHelp;
        public BoxCollider trigger;
        public Transform bloodPos;
        public Transform bloodPosFront;
        public int bloodCount;

        public TriggerController TriggerController;

        private CharacterBase currentUser;
        private InteractableObject _io;

        private bool _pushVictim;
        private int _currBlood;
        private int _damage = 110;

        public void Awake()
        {
            // Keeps its own InteractableObject reference for the interaction it builds.
            _io = GetComponent<InteractableObject>();

            if (trigger == null)
            {
                Debug.LogWarning("No trigger is attached to this Trap " + gameObject.name);
            }

            trigger.isTrigger = true;

            // The inspector value is a localisation key and is replaced here by its translated
            // text.
            trapContextHelp = LocalizationStrings.Get(trapContextHelp, LocalizationStrings.Category_Interactable);

            // Aligns the front blood point with the grinder's facing.
            bloodPosFront.rotation = gameObject.transform.rotation;

        }

        void Update()
        {
            // The flag lasts at most until the next frame.
            _pushVictim = false;
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user = null)
        {
            if ((!this.TriggerController.isTriggerEnter) || (GetOutlinedCharacter() == null))
            {
                return new Base.Interactions.Interaction[] { };
            }

            // The user is stored for Act, so the callback depends on GetInteractions having run
            // for the same user.
            currentUser = user;
            
            List<Interactables.Base.Interactions.Interaction> interactions = new List<Interactables.Base.Interactions.Interaction>();
            interactions.Add(new Interactables.Base.Interactions.GenericInteraction(this.trapContextHelp, 
                                                                                    Interactables.Base.Interactions.InteractionType.USE,
                                                                                    _io,
                                                                                    new Interactables.Base.Interactions.GenericInteraction.InteractionActivationCallback(PushVictimCallback)));

            return interactions;
        }

        private void PushVictimCallback(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            _pushVictim = true;
            CharacterBase ch = GetOutlinedCharacter();

            if (ch != null)
            {
                Act(ch);
                _pushVictim = false;

            }

            // Blood plays even when no character was found near the grinder.
            _currBlood = bloodCount;

            StartCoroutine(PlayBlood());

        }

        private IEnumerator PlayBlood()        
        {

            EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.BloodFront,
                                                 bloodPosFront,
                                                 true, 15.0f);


            // One strike per count, each after a 0.05 s wait, so bloodCount 10 lasts about 0.5 s;
            // zero or less plays only the front burst.
            while (_currBlood > 0)
            {
                _currBlood--;
                yield return new WaitForSeconds(0.05f);
                EmmiterPoolController.Instance.Emmit( EmmiterPoolController.EmmiterPoolE.BloodStrike, bloodPos,false, 15.0f);

            }

            yield break; 
        }

        public CharacterBase GetOutlinedCharacter()
        {
            // Returns the first character within 4 units that has an interactable component, in
            // the order the episode lists them, or null if there is none.
            foreach (CharacterBase character in EpisodeController.instance.characters.GetAllCharactersInRadius(transform, 4f)) {

                if (character.interactable != null)
                    return character;
            }

            return null; 
        }

        private void Act(CharacterBase ch)
        {
            // A carried body takes precedence, and the nearby character ch is then left untouched.
            if (currentUser.carrier.IsCarrying())
            {
                Liftable bro = currentUser.carrier.CurrentLiftable;
                // If the user is carrying but no liftable is reported, nothing happens.
                if (bro == null)
                {
                    return;
                }
                currentUser.carrier.Drop();
                // The carried body is dropped first and then removed from the game through its
                // actor.
                EpisodeController.instance.characters.RemoveFromGame(EpisodeControllerCharacters.GetActor(bro.gameObject), true);
            }
            else
            {
                // Deals 110 damage, then removes the actor from the game whether or not it
                // survived the hit.
                ch.health.ReceiveDamage(_damage, DamageType.PHYSICAL);
                Actor actor = EpisodeControllerCharacters.GetActor(ch.gameObject);
                if (actor != null)
                {
                    EpisodeController.instance.characters.RemoveFromGame(actor, true);
                }

            }
        }

    }
}
