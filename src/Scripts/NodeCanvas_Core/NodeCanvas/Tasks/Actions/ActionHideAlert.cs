/*
 * Hides the alert and sightline on the agent's CharacterHud, failing only when the agent has no
 * such component.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;
using UI;
using PigeonCoopToolkit.AllTheTags.Internal;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Hide Alert Sign")]
	[Category("PartyHard2/Alerts")]
	public class HideAlert : ActionTask 
	{
        private CharacterHud hud;

		protected override void OnExecute()
		{
            hud = agent.gameObject.GetComponent<CharacterHud>();

            if(hud == null)
            {
                EndAction(false);
                return;
            }

            hud.HideAlertAndSightline();

            EndAction(true);
        }

    }
}
