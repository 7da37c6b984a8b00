// Stand-in for the host's Messaging.Messages.IMessage: a message of the constraints document's message bus.
namespace Messaging.Messages
{
    public interface IMessage
    {
    }
}
