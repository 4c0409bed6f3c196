/*
 * Sends the agent running to a level shortcut's entrance and, on arrival, deals one point of
 * physical damage to the shortcut before ending with success. It fails if the shortcut is missing
 * at the start or disappears on the way.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Assets.Scripts.TwitchControllers;
using Ui;
using Rewired.Utils.Platforms.Windows;
namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2")]
    [Name("Destroy Level Shortcut")]
    public class AttackObject : ActionTask
    {

        public BBParameter<Interactables.Shortcuts.LevelShortcut> attackTarget;
        public BBParameter<int> attackId;

        private Actor actor;
                private float attackRange;

        protected override void OnExecute()
        {
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
            if (attackTarget.value==null)
            {
                EndAction(false);
                return;
            }
            // The destination is the entrance interactable found among the shortcut's children,
            // not the shortcut root.
            actor.movement.MoveTo(attackTarget.value.gameObject.GetComponentInChildren<Interactables.Shortcuts.LevelShortcutEntranceInteractable>().transform, ActorMovement.ActorMovementSpeed.RUN);
        }

        protected override void OnUpdate()
        {
            if (attackTarget.value == null)
            {
                EndAction(false);
                return;
            }
            if (actor.movement.IsArrived())
            {
                actor.movement.Stop();
                DeactivateLevelShortcut();
                EndAction(true);
            }
        }

        /// <summary>
        /// A destructable part takes the damage when present. Only without one is the lockable part
        /// damaged, and a shortcut with neither is left untouched.
        /// </summary>
        void DeactivateLevelShortcut() {
            if (attackTarget.value.destructable != null)
            {
                attackTarget.value.destructable.ReceiveDamage(1, DamageType.PHYSICAL);

            }
            else {
                if (attackTarget.value.lockable != null)
                {
                    attackTarget.value.lockable.ReceiveDamage(1, DamageType.PHYSICAL);

                }
    }
        }
    }
}
