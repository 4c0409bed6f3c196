/*
 * Ids of the game events, from a kill to a dance, that select a scenario.
 */
namespace Integrations.AlienFx.Scenarios
{
    public enum AlienFxScenarioId
    {
        KILL,
        TAKS_COMPLETE,
        VICTORY,
        DEATH,
        BUSTED,
        POLICE,
        DANCE
    }
}
