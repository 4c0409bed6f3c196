/*
 * Hides the aim arrow container on the player character. In a single-player game it also restores
 * normal time through the episode's time machine; other game types skip that call. Players without
 * an aim arrow are left alone.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Object = UnityEngine.Object;
using Assets.Scripts.Characters;
using NodeCanvas.StateMachines;
using Assets.Scripts.Characters.PlayerCharacter.Aimer;
using Assets.Scripts.Game_Logic;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Stop Aim Player")]
	[Category("PartyHard2/")]
	public class StopAimPlayer : ActionTask
	{
		public BBParameter<CharacterBase> player;
		protected override void OnExecute()
		{
			if (player.value != null)
			{
				PlayerCharacterAimArrow aimArrow = player.value.GetComponent<PlayerCharacterAimArrow>();
				if (aimArrow != null)
				{
					aimArrow.ShowContainer(false);
					if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single)
					{
						EpisodeController.instance.timeMachine.UnslowTime();
					}
				}
			}
			EndAction();
		}
	}
}
