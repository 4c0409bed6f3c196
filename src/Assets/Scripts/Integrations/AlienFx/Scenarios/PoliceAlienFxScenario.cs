/*
 * Swaps two colors between the right and left zone 1 positions in four steps, each followed by a
 * 0.2 second wait, for 0.8 seconds of yielded waits per pass; instantScenario is false.
 */
using System.Collections;

using UnityEngine;

using AlienFXManagedWrapper;

public class PoliceAlienFxScenario : AlienFxScenarioBase
{
    public PoliceAlienFxScenario(AlienFxIntegration integration) : base(integration)
    {
    }

    public override Integrations.AlienFx.Scenarios.AlienFxScenarioId scenarioId
    {
        get { return Integrations.AlienFx.Scenarios.AlienFxScenarioId.POLICE; }
    }

    public override bool instantScenario
    {
        get { return false; }
    }

    private static readonly uint POLICE_COLOR_1 = 0xFF0065FF;
    private static readonly uint POLICE_COLOR_2 = 0xFFED1F18;

    public override IEnumerator Process()
    {
        // Steps 1 and 2 give the right zone color 1 and the left zone color 2, then steps 3 and 4
        // give each zone the other color, so the zones trade colors.
        integration.ShowColor(LFX_Position.LFX_Position_RightZone1, POLICE_COLOR_1);
        yield return new WaitForSeconds(0.2f);

        integration.ShowColor(LFX_Position.LFX_Position_LeftZone1, POLICE_COLOR_2);
        yield return new WaitForSeconds(0.2f);

        integration.ShowColor(LFX_Position.LFX_Position_RightZone1, POLICE_COLOR_2);
        yield return new WaitForSeconds(0.2f);

        integration.ShowColor(LFX_Position.LFX_Position_LeftZone1, POLICE_COLOR_1);
        yield return new WaitForSeconds(0.2f);
    }
}
