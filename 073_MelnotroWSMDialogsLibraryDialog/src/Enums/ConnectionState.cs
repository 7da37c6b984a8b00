/*
 * Connection states that GetConnectionState chooses from the current vault and server list.
 */
namespace Melnotro.WSM.Dialogs.LibraryDialog.Enums
{
    public enum ConnectionState
    {
        WorkspaceConnected,
        OnPremConnected,
        ActivateWorkspace,
        IsNotConnectedToWorkspace,
        IsNotConnectedToOnPrem,
    }
}
