using System;
using TinyMessenger;

// The episode's message bus: a hub that EpisodeControllerMessenger clears when an episode starts.
public class Messenger
{
    public static readonly Messenger episode = new Messenger();

    private TinyMessengerHub hub = new TinyMessengerHub();

    public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> handler) where TMessage : class, ITinyMessage
    {
        return hub.Subscribe<TMessage>(handler);
    }

    public void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage
    {
        hub.Publish<TMessage>(message);
    }

    public void Unsubscribe<TMessage>(TinyMessageSubscriptionToken token) where TMessage : class, ITinyMessage
    {
        hub.Unsubscribe<TMessage>(token);
    }

    // Drops every subscription: handlers of the previous episode are never called again.
    public void Clear()
    {
        hub = new TinyMessengerHub();
    }
}

public abstract class EpisodeMessage : ITinyMessage
{
    public object Sender { get; private set; }

    protected EpisodeMessage(object sender)
    {
        Sender = sender;
    }
}
