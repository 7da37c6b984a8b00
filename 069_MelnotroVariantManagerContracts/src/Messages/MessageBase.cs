/*
 * Abstract IMessage base whose sender is set once in the constructor and cannot be changed after.
 */
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.Contracts.Messages
{
    public abstract class MessageBase : IMessage
    {
        protected MessageBase(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }
}
