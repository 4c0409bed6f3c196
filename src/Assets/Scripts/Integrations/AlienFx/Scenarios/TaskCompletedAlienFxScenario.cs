/*
 * Alternates two colors on all positions with a 0.5 second wait after each, one second per pass;
 * colors and timing match VictoryAlienFxScenario, but this scenario reports instantScenario as
 * true.
 */
using System.Collections;
using AlienFXManagedWrapper;
using UnityEngine;

public class TaskCompletedAlienFxScenario : AlienFxScenarioBase
{
    public TaskCompletedAlienFxScenario(AlienFxIntegration integration) : base(integration)
    {
    }

    public override Integrations.AlienFx.Scenarios.AlienFxScenarioId scenarioId
    {
        get { return Integrations.AlienFx.Scenarios.AlienFxScenarioId.TAKS_COMPLETE; }
    }

    public override bool instantScenario
    {
        get { return true; }
    }

    /// <summary>
    /// Same values as WIN_COLOR_5 and WIN_COLOR_4 in AlienFXLightsController.
    /// </summary>
    private static uint WIN_COLOR_5 = 0xFF00EFA3;
    private static uint WIN_COLOR_4 = 0xFF008A55;

    public override IEnumerator Process()
    {
        integration.ShowColor(LFX_Position.LFX_Position_All, WIN_COLOR_5);
        yield return new WaitForSeconds(0.5f);

        integration.ShowColor(LFX_Position.LFX_Position_All, WIN_COLOR_4);
        yield return new WaitForSeconds(0.5f);
    }
}
