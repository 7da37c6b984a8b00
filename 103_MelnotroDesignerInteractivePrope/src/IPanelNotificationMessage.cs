using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>A notice the panel shows above a view model's properties, with an optional action.</summary>
    public interface IPanelNotificationMessage
    {
        NotificationMessageType MessageType { get; }

        string Message { get; }

        string ActionText { get; }

        ICommand Command { get; }
    }
}
