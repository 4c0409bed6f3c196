/*
 * Shows an alert or phone icon on the agent's own CharacterHud. When a target is set, the icon
 * points at the target's game object; otherwise null is passed. The action finishes in the same
 * frame.
 */
using Cars2;

using Messenger = Cars2.Messenger;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.StateMachines;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Show Alert Sign")]
    [Category("PartyHard2/Alerts")]
    public class ShowAlert : ActionTask
    {
        public enum IconType
        {
            ALERT,
            PHONE
        }

        public BBParameter<CharacterBase> target;
        public IconType type;
        public bool useSightline = false;

        private CharacterHud hud;

        protected override void OnExecute()
        {
            // The hud is looked up again on every run, so it always belongs to the current agent.
            hud = agent.gameObject.GetComponent<CharacterHud>();
            if (target.value != null)
            {
                hud.ShowAlertIcon(target.value.gameObject, type);
            } 
            else
            {
                hud.ShowAlertIcon(null, type);
            }

            EndAction();
        }
    }
}
