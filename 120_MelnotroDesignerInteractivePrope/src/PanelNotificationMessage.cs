using System.Collections.Generic;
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

        public PanelNotificationMessage(NotificationMessageType messageType, string message)
            : this(messageType, message, null, null)
        {
        }

        /// <summary>A notice with one button for each command, labelled with its key.</summary>
        public PanelNotificationMessage(NotificationMessageType messageType, string message, IDictionary<string, ICommand> commands)
            : this(messageType, message, null, null)
        {
            Commands = commands;
        }

        public IDictionary<string, ICommand> Commands { get; }

        public NotificationMessageType MessageType { get; }

        public string Message { get; }

        public string ActionText { get; }

        public ICommand Command { get; }

        /// <summary>The keys that run the command, shown beside it.</summary>
        public string HotKey { get; set; }
    }
}
