namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>How a notice at the top of the panel is shown.</summary>
    public enum NotificationMessageType
    {
        Warning
    }
}
