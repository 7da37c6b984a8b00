namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Published by a provider's selection toolbar when the user changes the selection mode.
    /// </summary>
    public class SelectionModeChangedMessageEvent : IMessageEvent
    {
    }
}
