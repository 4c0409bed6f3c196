/*
 * Runs a cell trap offered only while unused. Using it scales every door in doorList to nothing
 * and hides it, publishes a UseTrapMessage and disarms right away. One second later every actor in
 * aiList gets the configured behaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Interactables.Base;
using Interactables.Base.Interactions;
using NodeCanvas.StateMachines;
using UnityEngine;

namespace Interactables.Traps {
    public class CellsTrap : TrapBase, InteractionSource {

        public List<GameObject> doorList;
        public List<ActorAi> aiList;
        public FSM behavior;

        public IEnumerable<Interaction> GetInteractions(CharacterBase user = null) {
            if (isUsed) {
                return new List<Interaction>();
            }
            var list = new List<Interaction>();
            list.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, new GenericInteraction.InteractionActivationCallback(UseTrap), 0));
            return list;
        }

        void UseTrap(GameObject activator, Interaction interaction) {
            SetUsed(activator);
            OpenDoor();
            StartCoroutine(DelayedAction(1, SetnewBehavior));
            Messenger.episode.Publish(new UseTrapMessage(this));
            // Disarming in the same call clears the highlights and HUD at once instead of waiting
            // for a later disarm.
            DisarmTrap();
        }

        private void SetnewBehavior() {
            foreach (var ai in aiList) {
                ai.SetNewBehavior(behavior);
            }
        }

        /// <summary>
        /// tickAct runs at the start of each one-second step and act after them; a delay of 0 runs
        /// act at once.
        /// </summary>
        private IEnumerator DelayedAction(int delay, Action act, Action tickAct = null) {
            for (int i = 0; i < delay; i++) {
                if (tickAct != null) {
                    tickAct();
                }
                yield return new WaitForSeconds(1);
            }
            if (act != null) {
                act();
            }
        }

        void OpenDoor() {
            using (var enumerator = doorList.GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    var door = enumerator.Current;
                    // X and Y shrink to 0 over 0.5 s while Z stays 1. door is declared inside the
                    // loop, so each callback hides its own door.
                    door.transform.DOScale(new Vector3(0, 0, 1), 0.5f).OnComplete(() => door.SetActive(false));
                }
            }
        }

        public override void DisarmTrap() {
            base.DisarmTrap();
            Component[] highlights = GetComponentsInChildren<ItemHighlight>();
            foreach (ItemHighlight component in highlights) {
                component.Disable();
            }
            io.DestroyHud();
        }

    }
}
