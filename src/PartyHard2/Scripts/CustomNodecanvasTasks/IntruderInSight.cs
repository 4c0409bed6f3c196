/*
 * A condition that becomes true on the check after a sensor event on the agent's Actor, if the
 * sensor reports a visible intruder. The intruder's CharacterBase is stored in saveAs. OnInit
 * subscribes StartSearchIntruder to actor.ai.onSensorCheck, and each event allows exactly one
 * search.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Intruder In Sight")]
[Category("PartyHard2")]
public class IntruderInSight : ConditionTask<GraphOwner>
{
    [BlackboardOnly] public BBParameter<CharacterBase> saveAs;
    private bool startSearchIntruder;
    private Actor actor;

    protected override string OnInit()
    {
        actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

        if (actor == null)
            return "Actor is missing on " + agent.gameObject.name;

        actor.ai.onSensorCheck += StartSearchIntruder;

        return null;
    }

    void StartSearchIntruder() { startSearchIntruder = true; }

    protected override bool OnCheck()
    {
        if (!startSearchIntruder)
            return false;
        // The flag is cleared before searching. Later checks return false until the next sensor
        // event, even if the intruder is still visible.
        startSearchIntruder = false;

        var character = actor.sensor.GetVisibleIntruder();
        if (character != null)
        {
            saveAs.value = character.gameObject.GetComponent<CharacterBase>();
            return true;
        }

        return false;
    }
}
