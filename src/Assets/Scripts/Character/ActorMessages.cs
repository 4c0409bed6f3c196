/*
 * Episode messages about actors: death, removal from the game, revival, spawning, panic, gas
 * effects, and the discovery, counting and containment of bodies. Each one passes its subject to
 * the EpisodeMessage base as the sender. Most of them also keep the subject in a public field,
 * while the body counting and containment messages carry it only as the sender.
 */
using Interactables.Traps.Gas;

public class ActorDeathMessage : EpisodeMessage
{
    public Actor actor;

    public ActorDeathMessage(Actor actor) : base(actor)
    {
        this.actor = actor;
    }
}

public class ActorRemovedFromGameMessage : EpisodeMessage
{
    public Actor actor;

    public ActorRemovedFromGameMessage(Actor actor) : base(actor)
    {
        this.actor = actor;
    }
}

public class ActorRevivedMessage : EpisodeMessage
{
    public Actor actor;

    public ActorRevivedMessage(Actor actor) : base(actor)
    {
        this.actor = actor;
    }
}

public class ActorSpawnedMessage : EpisodeMessage
{
    public Actor actor;

    public ActorSpawnedMessage(Actor actor) : base(actor)
    {
        this.actor = actor;
    }
}

public class ActorPanicReactionMessage : EpisodeMessage
{
    public Actor actor;

    public ActorPanicReactionMessage(Actor actor) : base(actor)
    {
        this.actor = actor;
    }
}

public class ActorAcidDeathMessage : EpisodeMessage
{
    public float health;

    /// <summary>
    /// The sender is null, so receivers get only the health value and no actor.
    /// </summary>
    public ActorAcidDeathMessage(float health) : base(null)
    {
        this.health = health;
    }
}

public class ActorAffectedByGasEffectMessage : EpisodeMessage
{
    public Actor actor;
    public GasEffect effect;

    public ActorAffectedByGasEffectMessage(Actor actor, GasEffect effect) : base(actor)
    {
        this.actor = actor;
        this.effect = effect;
    }
}

public class BodyDiscoveredMessage : EpisodeMessage
{
    public CharacterBase Content { get; private set; }

    /// <summary>
    /// The sender and the body are separate arguments. Only the body is stored in Content, and only
    /// the sender goes to the base.
    /// </summary>
    public BodyDiscoveredMessage(object sender, CharacterBase body) : base(sender)
    {
        Content = body;
    }
}

public class BodyCountedMessage : EpisodeMessage
{
    /// <summary>
    /// The sender is the sensor that did the counting, not a body, and the message carries no body.
    /// </summary>
    public BodyCountedMessage(ActorSensor sensor) : base(sensor)
    {
    }
}

public class PoliceBodyCountedMessage : EpisodeMessage
{
    public PoliceBodyCountedMessage(Actor body) : base(body)
    {
    }
}

public class BodyContainedMessage : EpisodeMessage
{
    public BodyContainedMessage(Actor body) : base(body)
    {
    }
}

public class BodyContainedCopsTrunkMessage : EpisodeMessage
{
    public BodyContainedCopsTrunkMessage(Actor body) : base(body)
    {
    }
}
