/*
 * Pairs a message handler with the aggregator it was registered on, so disposing the subscription
 * removes it from that aggregator.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// Represents a subscription to a message event.
    /// </summary>
    /// <typeparam name="TEventMessage">The type of the event message.</typeparam>
    public class Subscription<TEventMessage> : ISubscription<TEventMessage>, IDisposable
        where TEventMessage : IMessageEvent
    {
        public Action<TEventMessage> Action { get; private set; }

        public IEventAggregator EventAggregator { get; private set; }

        public Subscription(IEventAggregator eventAggregator, Action<TEventMessage> action)
        {
            // Both arguments are required, because Dispose calls back into the aggregator and the
            // aggregator invokes Action when a message is published.
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            EventAggregator = eventAggregator;
            Action = action;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose unsubscribes. Disposing twice calls UnSubscribe again, and
            // the shown EventAggregator then finds nothing to remove.
            if (disposing)
            {
                this.EventAggregator.UnSubscribe(this);
            }
        }
    }
}
