/*
 * A condition that turns true once the agent's carrier goes from holding something to holding
 * nothing. isEmpty starts true if the carrier is empty at init. Seeing a liftable clears it, so a
 * carrier that has been empty since init never reports a drop.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Is Liftable Dropped")]
[Category("PartyHard2")]
public class IsLiftableDropped : ConditionTask<GraphOwner>
{
    private Actor actor;
    private bool isEmpty;

    protected override string OnInit()
    {
        actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

        if (actor == null)
            return "Actor is missing on " + agent.gameObject.name;

        isEmpty = actor.carrier.CurrentLiftable == null;

        return null;
    }

    protected override bool OnCheck()
    {
        if (actor.carrier.CurrentLiftable != null)
            isEmpty = false;

        if (isEmpty)
            return false;

        // isEmpty is never set back to true, so after the first carry every empty check returns
        // true.
        return actor.carrier.CurrentLiftable == null;
    }
}
