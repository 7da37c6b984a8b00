using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>A notice of the panel; the action runs the command it was given.</summary>
    public class PanelNotificationMessage : IPanelNotificationMessage
    {
        public PanelNotificationMessage(NotificationMessageType messageType, string message, string actionText, ICommand command)
        {
            MessageType = messageType;
            Message = message;
            ActionText = actionText;
            Command = command;
        }

        public NotificationMessageType MessageType { get; }

        public string Message { get; }

        public string ActionText { get; }

        public ICommand Command { get; }
    }
}
