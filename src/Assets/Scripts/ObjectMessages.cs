/// <summary>
/// Messages for an object exploding, catching fire or being destroyed. The object is the sender,
/// and ObjectExplodedMessage also keeps it in a field.
/// </summary>
public class ObjectExplodedMessage : EpisodeMessage
{
    public Explodable explodable;

    public ObjectExplodedMessage(Explodable explodable) : base(explodable)
    {
        this.explodable = explodable;
    }
}

public class ObjectFlameMessage : EpisodeMessage
{
    public ObjectFlameMessage(Flamable flamable) : base(flamable)
    {
    }
}

public class DestroyObjectMessage : EpisodeMessage
{
    public DestroyObjectMessage(Destructable destructable) : base(destructable)
    {
    }
}
