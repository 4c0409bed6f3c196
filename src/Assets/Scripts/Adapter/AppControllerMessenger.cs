/*
 * Wraps a single TinyMessengerHub so the rest of the game subscribes to, publishes and
 * unsubscribes from typed messages through this controller. The hub exists from construction, so
 * Init has nothing to do. Subscribe returns the token that Unsubscribe needs.
 */
using TinyMessenger;

public class AppControllerMessenger : AppControllerBase {

    TinyMessengerHub hub = new TinyMessengerHub();
    
    public void Init() {
    }
    
    public TinyMessageSubscriptionToken Subscribe<TMessage>( System.Action<TMessage> handler) where TMessage : class, ITinyMessage {
        return hub.Subscribe<TMessage>(handler);
    }

    public void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage {
        hub.Publish<TMessage>(message);
    }

    public void Unsubscribe<TMessage>(TinyMessageSubscriptionToken token) where TMessage : class, ITinyMessage {
        hub.Unsubscribe<TMessage>(token);
    }
}
