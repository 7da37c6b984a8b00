/*
 * Describes a workspace by id, name and location type, with a writable connection flag and a
 * command to connect it.
 */
using System.Windows.Input;
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;

namespace Melnotro.WSM.Dialogs.LibraryDialog.Interfaces
{
    public interface IWorkspaceInfoViewModel
    {
        string WorkspaceId { get; }

        string WorkspaceName { get; }

        bool IsConnected { get; set; }

        ICommand ConnectWorkSpaceCommand { get; }

        LocationType LocationType { get; }
    }
}
