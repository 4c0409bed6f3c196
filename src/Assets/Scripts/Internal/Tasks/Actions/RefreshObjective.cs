/*
 * Refreshes the episode's objective set as a behaviour-tree action. It succeeds only when the
 * target objective parameter holds a value; otherwise it fails without refreshing.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Assets.Scripts.CharacterControllers;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Refresh Objective")]
    [Category("PartyHard2")]
    public class RefreshObjective : ActionTask
    {
        public BBParameter<ObjectiveBase> target;

        protected override void OnExecute()
        {
            if (target.value == null)
            {
                EndAction(false);
                return;
            }

            EpisodeController.instance.objectives.RefreshObjectives();

            EndAction(true);
        }

    }
}
