namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Marks a message that IEventAggregator publishes to its subscribers.
    /// </summary>
    public interface IMessageEvent
    {
    }
}
