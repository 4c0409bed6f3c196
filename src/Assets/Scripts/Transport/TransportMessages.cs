/*
 * Messages about a transport's life: actors spawned, leaving, arriving, driving into a slot and
 * being destroyed. Each message hands its transport to the EpisodeMessage base and also keeps it
 * in a public field. The spawned-actors message also carries the list it was given. The last three
 * messages sit in the TinyMessenger.Messages namespace.
 */
using System.Collections.Generic;
using Assets.Scripts.Lib.Transport;

public class TransportActorsSpawnedMessage : EpisodeMessage
{
    public Transport transport;
    public List<Actor> spawnedActors;

    public TransportActorsSpawnedMessage(Transport transport, List<Actor> spawnedActors) : base(transport)
    {
        this.transport = transport;
        // The list is stored by reference, not copied, so later changes to it show through the
        // message.
        this.spawnedActors = spawnedActors;
    }
}

public class TransportLeftMessage : EpisodeMessage
{
    public Transport transport;

    public TransportLeftMessage(Transport transport) : base(transport)
    {
        this.transport = transport;
    }
}

// Every user of these three imports TinyMessenger.Messages.
namespace TinyMessenger.Messages
{
    public class TransportArrivedMessage : EpisodeMessage
    {
        public Transport transport;

        public TransportArrivedMessage(Transport transport) : base(transport)
        {
            this.transport = transport;
        }
    }

    public class TransportDriveInSlotMessage : EpisodeMessage
    {
        public Transport transport;

        public TransportDriveInSlotMessage(Transport transport) : base(transport)
        {
            this.transport = transport;
        }
    }

    public class TransportDestroyedMessage : EpisodeMessage
    {
        public Transport transport;

        public TransportDestroyedMessage(Transport transport) : base(transport)
        {
            this.transport = transport;
        }
    }
}
