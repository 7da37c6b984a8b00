using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface IEventAggregator
    {
        void Publish<TEventMessage>( TEventMessage message ) where TEventMessage : IMessageEvent;

        /// <summary>
        /// The returned subscription is IDisposable and is the object UnSubscribe expects.
        /// </summary>
        ISubscription<TEventMessage> Subscribe<TEventMessage>( Action<TEventMessage> action ) where TEventMessage : IMessageEvent;

        /// <summary>
        /// Takes a subscription returned by Subscribe for the same message type.
        /// </summary>
        void UnSubscribe<TEventMessage>( ISubscription<TEventMessage> subscription ) where TEventMessage : IMessageEvent;

        /// <summary>
        /// Clears all subsciptions.
        /// </summary>
        void ClearAllSubscriptions();

        /// <summary>
        /// Clears all subscriptions except messages with type <paramref name="exceptMessages" />
        /// </summary>
        void ClearAllSubscriptions( params Type[] exceptMessages );
    }
}
