/*
 * Checks the event aggregator. Handlers are called per message type, in subscription order, until
 * their subscription is disposed. Clearing removes every subscription except those for the
 * excepted types.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Xunit;

namespace InteractiveProperties.Tests
{
    public class EventAggregatorTests
    {
        private class Refresh : IMessageEvent
        {
            public int Value;
        }

        private class Reset : IMessageEvent
        {
        }

        [Fact]
        public void PublishReachesSubscribersUntilTheyUnsubscribe()
        {
            IEventAggregator aggregator = new EventAggregator();
            var received = new List<int>();
            var subscription = aggregator.Subscribe<Refresh>(m => received.Add(m.Value));
            aggregator.Subscribe<Refresh>(m => received.Add(m.Value * 10));

            aggregator.Publish(new Refresh { Value = 1 });
            subscription.Dispose();
            aggregator.Publish(new Refresh { Value = 2 });

            // The first publish gives 1 and 1×10. After the first subscription is disposed only
            // the second handler runs, giving 20.
            Assert.Equal(new[] { 1, 10, 20 }, received);
        }

        [Fact]
        public void ClearingKeepsOnlyTheExceptedMessages()
        {
            IEventAggregator aggregator = new EventAggregator();
            int refreshes = 0, resets = 0;
            aggregator.Subscribe<Refresh>(m => refreshes++);
            aggregator.Subscribe<Reset>(m => resets++);

            // Reset is excepted, so only the Refresh handler is removed. The later full clear
            // removes the Reset handler too, which leaves one reset counted.
            aggregator.ClearAllSubscriptions(typeof(Reset));
            aggregator.Publish(new Refresh());
            aggregator.Publish(new Reset());
            aggregator.ClearAllSubscriptions();
            aggregator.Publish(new Reset());

            Assert.Equal(0, refreshes);
            Assert.Equal(1, resets);
        }
    }
}
