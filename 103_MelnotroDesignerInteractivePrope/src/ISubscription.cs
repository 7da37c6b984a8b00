/*
 * Holds a subscribed handler together with the aggregator it was registered with, and can be
 * disposed.
 */
using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
	public interface ISubscription<TEventMessage> : IDisposable where TEventMessage : IMessageEvent
	{
		Action<TEventMessage> Action { get; }

		IEventAggregator EventAggregator { get; }
	}
}
