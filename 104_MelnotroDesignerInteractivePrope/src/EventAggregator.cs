using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// Provides support for publish-subscribe event model
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        /// <summary>
        /// Maps each message type to its list of subscriptions; a type stays in the map until the
        /// subscriptions are cleared, even after its list empties.
        /// </summary>
        private readonly IDictionary<Type, IList> subscriptions = new Dictionary<Type, IList>();

        /// <summary>
        /// Publishes a message.
        /// </summary>
        /// <typeparam name="TEventMessage">The type of the event message.</typeparam>
        /// <param name="message">The message.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void Publish<TEventMessage>(TEventMessage message) where TEventMessage : IMessageEvent
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            // Lookup uses the static type argument, not the runtime type, so a message published
            // as a base type reaches only subscribers of that base type.
            var eventType = typeof(TEventMessage);
            if (subscriptions.ContainsKey(eventType))
            {
                // copy the list before iterate through it
                var clone = new List<ISubscription<TEventMessage>>(subscriptions[eventType].Cast<ISubscription<TEventMessage>>());
                // Iterating a copy lets a handler subscribe or unsubscribe during delivery without
                // invalidating the loop; changes take effect on the next publish.
                foreach (ISubscription<TEventMessage> subscription in clone )
                {
                    // An exception from one handler stops delivery to the handlers after it and
                    // propagates to the publisher.
                    subscription.Action(message);
                }
            }
        }

        /// <summary>
        /// Subscribes the specified action to the event bus.
        /// </summary>
        /// <typeparam name="TEventMessage">The type of the event message.</typeparam>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        public ISubscription<TEventMessage> Subscribe<TEventMessage>(Action<TEventMessage> action) where TEventMessage : IMessageEvent
        {
            var eventType = typeof(TEventMessage);
            // Subscribing the same action twice creates two subscriptions, and the action then
            // runs twice per message.
            Subscription<TEventMessage> subscription = new Subscription<TEventMessage>(this, action);

            if (subscriptions.ContainsKey(eventType))
            {
                subscriptions[eventType].Add(subscription);
            }
            else
            {
                subscriptions.Add(eventType, new List<ISubscription<TEventMessage>> { subscription });
            }
            
            return subscription;
        }
        
        /// <summary>
        /// Unsubscribes the specified subscription from the event bus.
        /// </summary>
        /// <typeparam name="TEventMessage">The type of the event message.</typeparam>
        /// <param name="subscription">The subscription.</param>
        public void UnSubscribe<TEventMessage>(ISubscription<TEventMessage> subscription) where TEventMessage : IMessageEvent
        {
            var eventType = typeof(TEventMessage);
            if (subscriptions.ContainsKey(eventType))
            {
                // Removing an unknown subscription, or one of an unknown type, does nothing.
                subscriptions[eventType].Remove(subscription);
            }
        }

        /// <summary>
        /// Clears all subscriptions
        /// </summary>
        public void ClearAllSubscriptions()
        {
            ClearAllSubscriptions(null);
        }

        /// <summary>
        /// Clears all subscriptions
        /// </summary>
        public void ClearAllSubscriptions(Type[] exceptMessages)
        {
            // Iterates a snapshot of the map, because removing entries from the live dictionary
            // while enumerating it would throw.
            foreach (var pair in new Dictionary<Type, IList>(subscriptions))
            {
                bool remove = true;
                if (exceptMessages != null)
                {
                    // A null exception list removes every message type; otherwise only the listed
                    // types keep their subscribers.
                    remove = !exceptMessages.Contains(pair.Key);
                }
                if (remove)
                {
                    subscriptions.Remove(pair);
                }
            }
        }
    }
}
