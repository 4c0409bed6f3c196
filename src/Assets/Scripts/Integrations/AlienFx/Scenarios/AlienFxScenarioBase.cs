/*
 * Base for lighting scenarios that run step by step as enumerators against a shared
 * AlienFxIntegration; each subclass supplies Process, and the base drives it through MoveNext.
 */
using System.Collections;
using UnityEngine;

public abstract class AlienFxScenarioBase
{
    protected AlienFxIntegration integration;

    public abstract Integrations.AlienFx.Scenarios.AlienFxScenarioId scenarioId { get; }

    public IEnumerator currentScenario;

    public abstract bool instantScenario { get; }

    public AlienFxScenarioBase(AlienFxIntegration integration)
    {
        this.integration = integration;
    }

    public abstract IEnumerator Process();

    public void Reset()
    {
        currentScenario = null;
    }

    /// <summary>
    /// The first call only creates the enumerator from Process and returns true, so the first light
    /// step runs on the second call; the yielded waits are reachable only through
    /// currentScenario.Current, and after Reset the next call starts over.
    /// </summary>
    public bool MoveNext()
    {
        if (currentScenario == null)
        {
            currentScenario = Process();
            return true;
        }
        return currentScenario.MoveNext();
    }
}
