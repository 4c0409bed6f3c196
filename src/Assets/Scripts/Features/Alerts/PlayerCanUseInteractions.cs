/*
 * Sets whether the first player character may aim, and fails when that player does not exist.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2/Character")]
    [Name("Player Can Use Interactions")]
    public class PlayerCanUseInteractions : ActionTask
    {
        public bool state;

        protected override void OnExecute()
        {
            PlayerCharacter playerCharacter = EpisodeController.instance.characters.GetPlayerCharacter(0);
            if (playerCharacter == null)
            {
                EndAction(false);
                return;
            }

            // Only the aim permission is written. EndAction with no argument reports success.
            playerCharacter.actions.canUseAim = state;
            EndAction();
        }
    }
}
