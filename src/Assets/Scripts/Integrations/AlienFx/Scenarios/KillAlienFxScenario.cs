/*
 * Flashes one color on all positions for 0.35 seconds and then hides it for 0.15 seconds, a 0.5
 * second pulse per pass; instantScenario is true.
 */
using System.Collections;
using AlienFXManagedWrapper;
using UnityEngine;

public class KillAlienFxScenario : AlienFxScenarioBase
{
    public KillAlienFxScenario(AlienFxIntegration integration) : base(integration)
    {
    }

    public override Integrations.AlienFx.Scenarios.AlienFxScenarioId scenarioId
    {
        get { return Integrations.AlienFx.Scenarios.AlienFxScenarioId.KILL; }
    }

    public override bool instantScenario
    {
        get { return true; }
    }

    private static uint KILL_COLOR_1 = 0xFFED1F18;

    public override IEnumerator Process()
    {
        integration.ShowColor(LFX_Position.LFX_Position_All, KILL_COLOR_1);
        yield return new WaitForSeconds(0.35f);

        // Because the pass ends on HideColor, the positions are left cleared when Process
        // finishes.
        integration.HideColor(LFX_Position.LFX_Position_All);
        yield return new WaitForSeconds(0.15f);
    }
}
