/*
 * Drives device lighting through the lightFX wrapper by playing scenarios, which OnUpdate steps as
 * enumerators once per update. OnEnable registers seven scenarios by id and sets initialized only
 * if LFX_Initialize returns 0 and device 0 reports the notebook type; every public method returns
 * early unless the integration is initialized and enabled. An instant scenario takes priority and
 * runs once, after which the lights are reset; otherwise the most recently added long scenario
 * loops by Reset. After each step, LFX_Update is called.
 */
using AlienFXManagedWrapper;
using Integrations.AlienFx.Scenarios;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Alien Effects Integration
/// </summary>
public class AlienFxIntegration : IntegrationBase
{
    /// <summary>
    /// Get AlienFX Integration
    /// </summary>
    public static AlienFxIntegration instance
    {
        get
        {
            // Returns null when this integration is not usable, so callers must check for null.
            return AppControllerIntegrations.IsAlienFxIntegratable
                ? AppController.instance.integrations.GetIntegration<AlienFxIntegration>(IntegrationId.ALIEN_FX)
                : null;
        }
    }
    /// <summary>
    /// On Update
    /// </summary>
    protected override void OnUpdate()
    {
        // Nothing plays until OnEnable has found a supported device.
        if (!initialized)
            return;

        if (instantScenario != null)
        {
            // When MoveNext returns false the instant scenario has finished, so it is dropped and
            // the lights are reset; the long scenarios resume on the next update.
            if (!instantScenario.MoveNext())
            {
                instantScenario = null;
                ReleaseLights();
            }
            UpdateAlienFx();
        }
        else
        {
            // Only the last-added long scenario advances; earlier ones wait until it is stopped.
            var scenario = GetActiveLongScenario();
            if (scenario == null)
                return;
            if (!scenario.MoveNext())
            {
                // Reset restarts the long scenario, so it loops until StopScenario removes it.
                scenario.Reset();
            }
            UpdateAlienFx();
        }
    }
    /// <summary>
    /// On Enable
    /// </summary>
    protected override void OnEnable()
    {
        if (initialized)
            return;
        // Clearing before the adds lets an enable after a failed initialization run again without
        // duplicate-key errors.
        availableScenarios.Clear();
        availableScenarios.Add(AlienFxScenarioId.POLICE, new PoliceAlienFxScenario(this));
        availableScenarios.Add(AlienFxScenarioId.DEATH, new DeathAlienFxScenario(this));
        availableScenarios.Add(AlienFxScenarioId.VICTORY, new VictoryAlienFxScenario(this));
        availableScenarios.Add(AlienFxScenarioId.BUSTED, new BustedAlienFxScenario(this));
        availableScenarios.Add(AlienFxScenarioId.DANCE, new DanceAlienFxScenario(this));
        availableScenarios.Add(AlienFxScenarioId.KILL, new KillAlienFxScenario(this));
        availableScenarios.Add(AlienFxScenarioId.TAKS_COMPLETE, new TaskCompletedAlienFxScenario(this));
        var result = lightFX.LFX_Initialize();
        var devType = new LFX_DeviceType();
        if (result == 0)
        {
            System.Text.StringBuilder description = new System.Text.StringBuilder();
            // Only device index 0 is checked, and its type decides whether the lights are driven.
            lightFX.LFX_GetDeviceDescription(0, description, 255, ref devType);
            if (devType == LFX_DeviceType.LFX_DEVTYPE_NOTEBOOK)
            {
                initialized = true;
            }
            else
            {
                initialized = false;
            }

        }
        else
        {
            initialized = false;
        }
    }

    /// <summary>
    /// Play Scenario by id
    /// </summary>
    /// <param name="scenarioId">Scenario id</param>
    public void PlayScenario(AlienFxScenarioId scenarioId)
    {
        if (!initialized || !enabled)
            return;
        // The indexer throws KeyNotFoundException for an id that OnEnable did not register.
        AlienFxScenarioBase scenario = availableScenarios[scenarioId];
        if (scenario.instantScenario)
        {
            // A new instant scenario replaces any running one and restarts from its beginning.
            instantScenario = scenario;
            instantScenario.Reset();
        }
        else
        {
            // A long scenario that is already active is not restarted.
            if (IsScenarioActive(scenarioId))
                return;
            StopScenario(scenarioId);
            // Appending makes it the last entry, so OnUpdate plays it.
            activeScenarios.Add(scenario);
            scenario.Reset();
        }
    }
    /// <summary>
    /// Stop scenario by id
    /// </summary>
    /// <param name="scenarioId">Scenario id</param>
    public void StopScenario(AlienFxScenarioId scenarioId)
    {
        if (!initialized || !enabled)
            return;

        var long_scenario = activeScenarios.FirstOrDefault(s => s.scenarioId == scenarioId);
        if (long_scenario != null)
            activeScenarios.Remove(long_scenario);

        // Lights are reset only when nothing is left to play.
        if (activeScenarios.Count == 0 && instantScenario == null)
        {
            ReleaseLights();
        }
    }

    /// <summary>
    /// Light color
    /// </summary>
    /// <param name="pos">Light position</param>
    /// <param name="color">Color</param>
    public void ShowColor(LFX_Position pos, uint color)
    {
        if (!initialized || !enabled)
            return;
        lightFX.LFX_Light(pos, color);
    }

    /// <summary>
    /// Hide color
    /// </summary>
    /// <param name="pos">Light position</param>
    public void HideColor(LFX_Position pos)
    {
        if (!initialized || !enabled)
            return;
        // Color 0 is sent to switch that position off.
        lightFX.LFX_Light(pos, 0);
    }

    /// <summary>
    /// Releas lights
    /// </summary>
    public void ReleaseLights()
    {
        if (!initialized || !enabled)
            return;
        lightFX.LFX_Reset();
    }

    /// <summary>
    /// Stop any effects
    /// </summary>
    public void StopAll()
    {
        if (!initialized || !enabled)
            return;
        instantScenario = null;
        activeScenarios.Clear();
        ReleaseLights();
        // Pushes the reset to the device at once, because OnUpdate calls LFX_Update only while a
        // scenario exists.
        UpdateAlienFx();
    }

    private void UpdateAlienFx()
    {
        lightFX.LFX_Update();
    }

    private AlienFxScenarioBase GetActiveLongScenario()
    {
        // LastOrDefault gives null for an empty list, which OnUpdate treats as idle.
        return activeScenarios.LastOrDefault();
    }

    private bool IsScenarioActive(AlienFxScenarioId scenarioId)
    {
        return activeScenarios.Any(s => s.scenarioId == scenarioId);
    }
    /// <summary>
    /// On Disable
    /// </summary>
    protected override void OnDisable()
    {
        // Disabling drops the scenarios but leaves initialized set, so the next enable skips
        // device setup.
        instantScenario = null;
        activeScenarios.Clear();
    }

    private readonly ILightFXController lightFX = new LightFXController();
    private bool initialized;
    private AlienFxScenarioBase instantScenario;
    private Dictionary<AlienFxScenarioId, AlienFxScenarioBase> availableScenarios = new Dictionary<AlienFxScenarioId, AlienFxScenarioBase>();
    private readonly List<AlienFxScenarioBase> activeScenarios = new List<AlienFxScenarioBase>();
}
