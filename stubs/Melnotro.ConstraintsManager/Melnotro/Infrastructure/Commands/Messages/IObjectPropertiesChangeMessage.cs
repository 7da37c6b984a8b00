// Stand-in for the host's Melnotro.Infrastructure.Commands.Messages.IObjectPropertiesChangeMessage: properties of a document object changed.
using Messaging.Messages;

namespace Melnotro.Infrastructure.Commands.Messages
{
    public interface IObjectPropertiesChangeMessage : IMessage
    {
        object Object { get; }

        bool IsPropertyChanged(string propertyName);
    }
}
