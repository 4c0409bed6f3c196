/// <summary>
/// Police messages: reports of a body or a suspect, police arriving and leaving, chase status,
/// found evidence and a carpet event. Each passes its origin, such as the reporting actor or the
/// police TransportEvent, to the EpisodeMessage base as the sender.
/// </summary>
public class PoliceReportMessage : EpisodeMessage
{
    public CharacterBase body;
    public CharacterBase suspect;
    public bool catchSuspect;

    /// <summary>
    /// The reporter becomes the sender. The body, the suspect and the catch flag are stored as
    /// given.
    /// </summary>
    public PoliceReportMessage(Actor reporter, CharacterBase body, CharacterBase suspect, bool catchSuspect) : base(reporter)
    {
        this.body = body;
        this.suspect = suspect;
        this.catchSuspect = catchSuspect;
    }
}

public class HelicopterReportMessage : EpisodeMessage
{
    public CharacterBase suspect;
    public bool catchSuspect;

    /// <summary>
    /// The same as a police report but without a body, for a report made from a helicopter.
    /// </summary>
    public HelicopterReportMessage(Actor reporter, CharacterBase suspect, bool catchSuspect) : base(reporter)
    {
        this.suspect = suspect;
        this.catchSuspect = catchSuspect;
    }
}

public class PoliceComingMessage : EpisodeMessage
{
    /// <summary>
    /// The TransportEvent that brings the police is the sender, and it is the message's only
    /// payload.
    /// </summary>
    public PoliceComingMessage(TransportEvent policeEvent) : base(policeEvent)
    {
    }
}

public class PoliceEventEndedMessage : EpisodeMessage
{
    public PoliceEventEndedMessage(TransportEvent policeEvent) : base(policeEvent)
    {
    }
}

// Content: false when the police start chasing the player, true when the chase stops.
public class PlayerChasingStatusMessage : EpisodeMessage
{
    public bool Content { get; private set; }

    public PlayerChasingStatusMessage(TransportEvent policeEvent, bool content) : base(policeEvent)
    {
        Content = content;
    }
}

public class EvidenceFindMessage : EpisodeMessage
{
    public EvidenceFindMessage(CharacterBase finder) : base(finder)
    {
    }
}

public class CarpetMessage : EpisodeMessage
{
    /// <summary>
    /// Any object can be the sender.
    /// </summary>
    public CarpetMessage(object sender) : base(sender)
    {
    }
}
