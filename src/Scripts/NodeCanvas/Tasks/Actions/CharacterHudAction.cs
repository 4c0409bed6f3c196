/*
 * Shows or hides the agent's aware emotion on its HUD; the task fails when the actor is missing,
 * dead or has no HUD.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
namespace NodeCanvas.Tasks.Actions
{

	[Category("PartyHard2/Alerts")]
	[Name("Character Hud Action")]
	public class CharacterHudAction : ActionTask
	{
		public enum HudActionType {
			AwareEmotion,
			East,
			South,
			West
		}

		public HudActionType actionType;
		public bool show;

		protected override void OnExecute()
		{
			var actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

			if (actor == null || actor.health.IsDead()) {
				EndAction(false);
				return;
			}

			CharacterHud hud = actor.hud;
			if (hud == null) {
				EndAction(false);
				return;
			}

			// Only AwareEmotion has a case; East, South and West do nothing but still end with
			// success.
			switch (actionType) {
				case HudActionType.AwareEmotion:
				{
					if (show) { hud.ShowAwareEmotion(); }
					if (!show) {hud.HideAwareEmotion(); }
				}
				break;
			}

			EndAction(true);
		}
		
		
	}
}
