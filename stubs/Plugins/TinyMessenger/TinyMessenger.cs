// Stand-in of TinyMessenger: a synchronous, type-keyed message hub (publish, subscribe, unsubscribe by token).
using System;
using System.Collections.Generic;

namespace TinyMessenger
{
    public interface ITinyMessage
    {
        object Sender { get; }
    }

    // Disposing a token ends its subscription.
    public sealed class TinyMessageSubscriptionToken : IDisposable
    {
        internal Action unsubscribe;

        public void Dispose()
        {
            unsubscribe?.Invoke();
            unsubscribe = null;
        }
    }

    public class TinyMessengerHub
    {
        class Subscription
        {
            public TinyMessageSubscriptionToken token;
            public Type messageType;
            public Action<object> deliver;
        }

        readonly List<Subscription> subscriptions = new List<Subscription>();

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage
        {
            if (deliveryAction == null)
            {
                throw new ArgumentNullException(nameof(deliveryAction));
            }
            var token = new TinyMessageSubscriptionToken();
            token.unsubscribe = () => Unsubscribe<TMessage>(token);
            lock (subscriptions)
            {
                subscriptions.Add(new Subscription { token = token, messageType = typeof(TMessage), deliver = m => deliveryAction((TMessage)m) });
            }
            return token;
        }

        public void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage
        {
            // A null token is silently ignored here, while TinyMessenger's Unsubscribe throws
            // ArgumentNullException for it.
            if (subscriptionToken == null)
            {
                return;
            }
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => s.token == subscriptionToken);
            }
        }

        // Delivers to the current subscribers of the message's type and of the types it derives from; a handler
        // that unsubscribes (itself or another) during delivery does not disturb the others.
        public void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
            Subscription[] snapshot;
            lock (subscriptions)
            {
                snapshot = subscriptions.ToArray();
            }
            Type type = message.GetType();
            foreach (var s in snapshot)
            {
                if (!s.messageType.IsAssignableFrom(type))
                {
                    continue;
                }
                bool current;
                lock (subscriptions)
                {
                    current = subscriptions.Contains(s);
                }
                if (current)
                {
                    // TinyMessenger catches and ignores an exception thrown by a handler and goes
                    // on delivering. Here the exception leaves Publish, and the remaining
                    // subscribers in the snapshot get nothing.
                    s.deliver(message);
                }
            }
        }
    }
}
