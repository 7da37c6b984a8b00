namespace Infrastructure.Messaging.Interfaces
{
    /// <summary>
    /// A message sent through an <see cref="IMessenger"/>; it names the object that sent it.
    /// </summary>
    public interface IMessage
    {
        object Sender { get; }
    }
}
