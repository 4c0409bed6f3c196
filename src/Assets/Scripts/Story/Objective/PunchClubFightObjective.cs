/*
 * Watches two fighters once per second through a coroutine that BeforeInit starts only when both
 * are set. The objective finishes, and a boxing-win achievement is processed, when both are
 * unconscious while neither is dead. If either dies first, it fails.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Game.AchievementController;
using UnityEngine;

public class PunchClubFightObjective : ObjectiveBase
{
    [Header("Objective specific")] public Actor targetOne;
    public Actor targetTwo;

    protected override void BeforeInit()
    {
        if (targetOne != null && targetTwo != null)
        {
            StartCoroutine(CheckObjective());
        }
    }

    IEnumerator CheckObjective()
    {
        while (!targetOne.health.IsDead() && !targetTwo.health.IsDead())
        {
            if (targetOne.health.IsUnconcious() && targetTwo.health.IsUnconcious())
            {
                currentState = ObjectiveState.FINISHED;
                if (AchievementController.Instance != null)
                {
                    var achievementController = AchievementController.Instance;
                    achievementController.ProcessAchievement(Assets.Scripts.Controllers.Game.AchievementController.StatsAndAchievements.EClientGameState.WinBoxingFight);
                }
                OnUpdate();
                break;
            }

            yield return new WaitForSeconds(1);
        }

        // After the finishing break both fighters are unconscious but alive, so this check leaves
        // FINISHED as it is; it only fires when the loop ended on a death.
        if (targetOne.health.IsDead() || targetTwo.health.IsDead())
        {
            currentState = ObjectiveState.FAILED;
            OnUpdate();
        }
    }
}
