using System;

namespace Infrastructure.Messaging.Interfaces
{
    /// <summary>
    /// Delivers messages to the recipients registered for their type.
    /// </summary>
    public interface IMessenger
    {
        void Register<TMessage>(object recipient, Action<TMessage> action) where TMessage : IMessage;

        void Unregister<TMessage>(object recipient) where TMessage : IMessage;

        void Send<TMessage>(TMessage message) where TMessage : IMessage;
    }
}
