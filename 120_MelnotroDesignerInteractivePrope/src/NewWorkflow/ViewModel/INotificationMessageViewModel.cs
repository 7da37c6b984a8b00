using System;
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// A notice of the new workflow's panel, shown once for each Id, with a button for each command,
    /// labelled with its key, while HaveCommand is set.
    /// </summary>
    public interface INotificationMessageViewModel
    {
        Guid Id { get; }

        NotificationMessageType MessageType { get; }

        string Message { get; }

        string HotKey { get; }

        IReadOnlyDictionary<string, ICommand> Commands { get; }

        bool HaveCommand { get; }
    }
}
