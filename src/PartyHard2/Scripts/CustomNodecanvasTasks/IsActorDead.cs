/*
 * A condition that is true when the target character's Actor is dead. When there is no target, or
 * the target has no Actor, it tests the agent's own Actor instead. OnInit fails with a message if
 * the agent has no Actor.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Is Character Dead")]
[Category("PartyHard2")]
public class IsActorDead : ConditionTask<GraphOwner>
{
    public BBParameter<CharacterBase> target;

    private Actor actor;
    private Actor targetActor;

    protected override string OnInit()
    {
        actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

        if (target.value != null)
            targetActor = EpisodeControllerCharacters.GetActor(target.value.gameObject);

        if (actor == null)
            return "Actor is missing on " + agent.gameObject.name;

        return null;
    }
    protected override bool OnCheck()
    {
        // The target is resolved again on every check, so the check follows blackboard changes
        // made after init.
        targetActor = target.value != null ? EpisodeControllerCharacters.GetActor(target.value.gameObject) : null;

        if (targetActor != null)
            return targetActor.health.IsDead();

        return actor.health.IsDead();
    }
}
