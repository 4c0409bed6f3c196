/*
 * A condition that is true while the agent's Actor carrier holds a liftable. OnInit reports an
 * error when the Actor is missing, and OnCheck reads carrier.CurrentLiftable fresh on every check.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Is Carrying Liftable")]
[Category("PartyHard2")]
public class IsCarryingLiftable : ConditionTask<GraphOwner>
{
    private Actor actor;

    protected override string OnInit()
    {
        actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

        if (actor == null)
            return "Actor is missing on " + agent.gameObject.name;

        return null;
    }

    protected override bool OnCheck() => actor.carrier.CurrentLiftable != null;
}
