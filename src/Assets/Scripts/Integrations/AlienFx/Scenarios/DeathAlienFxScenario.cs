/*
 * Shows one color on all positions and then yields a single 1 second wait; Process never clears
 * the color, and instantScenario is false.
 */
using System.Collections;
using AlienFXManagedWrapper;
using UnityEngine;

public class DeathAlienFxScenario : AlienFxScenarioBase
{
    public DeathAlienFxScenario(AlienFxIntegration integration) : base(integration)
    {
    }

    public override Integrations.AlienFx.Scenarios.AlienFxScenarioId scenarioId
    {
        get { return Integrations.AlienFx.Scenarios.AlienFxScenarioId.DEATH; }
    }

    public override bool instantScenario
    {
        get { return false; }
    }

    private static uint DEAD_COLOR_1 = 0xFFC04F4B;

    public override IEnumerator Process()
    {
        integration.ShowColor(LFX_Position.LFX_Position_All, DEAD_COLOR_1);
        yield return new WaitForSeconds(1f);
    }
}
