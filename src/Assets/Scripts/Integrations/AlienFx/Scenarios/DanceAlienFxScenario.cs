/*
 * Cycles four colors over all positions, one color per step, with a 0.2 second wait after each, so
 * one pass spans 0.8 seconds of yielded waits; instantScenario is false.
 */
using System.Collections;
using AlienFXManagedWrapper;
using UnityEngine;

public class DanceAlienFxScenario : AlienFxScenarioBase
{
    public DanceAlienFxScenario(AlienFxIntegration integration) : base(integration)
    {
    }

    public override Integrations.AlienFx.Scenarios.AlienFxScenarioId scenarioId
    {
        get { return Integrations.AlienFx.Scenarios.AlienFxScenarioId.DANCE; }
    }

    public override bool instantScenario
    {
        get { return false; }
    }

    private static uint DANCE_COLOR_1 = 0xFFFE8777;
    private static uint DANCE_COLOR_2 = 0xFFFFEF83;
    private static uint DANCE_COLOR_3 = 0xFFD681C3;
    private static uint DANCE_COLOR_4 = 0xFF00F8FF;

    public override IEnumerator Process()
    {
        // Every step targets LFX_Position_All rather than a separate zone.
        integration.ShowColor(LFX_Position.LFX_Position_All, DANCE_COLOR_1);
        yield return new WaitForSeconds(0.2f);

        integration.ShowColor(LFX_Position.LFX_Position_All, DANCE_COLOR_2);
        yield return new WaitForSeconds(0.2f);

        integration.ShowColor(LFX_Position.LFX_Position_All, DANCE_COLOR_3);
        yield return new WaitForSeconds(0.2f);

        integration.ShowColor(LFX_Position.LFX_Position_All, DANCE_COLOR_4);
        yield return new WaitForSeconds(0.2f);
    }
}
