/*
 * A condition that is true when the agent's Actor has a sourceTransport that is not destroyed. A
 * null transport gives false, and a missing Actor is reported at init.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Is Transport Available")]
[Category("PartyHard2")]
public class IsTransportAvailable : ConditionTask<GraphOwner>
{
    private Actor actor;

    protected override string OnInit()
    {
        actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

        if (actor == null)
            return "Actor is missing on " + agent.gameObject.name;

        return null;
    }

    protected override bool OnCheck()
    {
        if (actor.sourceTransport == null)
            return false;

        return !actor.sourceTransport.IsDestroyed;
    }
}
