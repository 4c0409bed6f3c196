/*
 * A condition that is true when the target character's Liftable is lifted by someone other than
 * the agent. OnInit resolves the agent's Actor and the target's Liftable and returns a message if
 * either is missing.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Is Character Lifted By Someone")]
[Category("PartyHard2")]
public class IsCharacterLifted : ConditionTask<GraphOwner>
{
    public BBParameter<CharacterBase> target;

    private Liftable liftable;
    Actor actor;

    protected override string OnInit()
    {
        actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

        // A missing target and a missing Actor both report the same message.
        if (target.value == null || actor == null)
            return "Target not specified";

        liftable = target.value.gameObject.GetComponent<Liftable>();

        if (liftable == null)
            return "Liftable is missing on " + target.value.gameObject.name;

        return null;
    }

    protected override bool OnCheck()
    {
        // When the agent's own carrier holds this liftable, the result is false even though the
        // liftable counts as lifted.
        if (actor.carrier.CurrentLiftable != null && actor.carrier.CurrentLiftable == this.liftable)
            return false;

        return liftable.lifted;
    }
}
