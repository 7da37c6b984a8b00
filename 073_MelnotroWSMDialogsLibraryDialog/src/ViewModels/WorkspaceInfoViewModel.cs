/*
 * Describes one entry of the available-workspaces list and carries the command that logs into it.
 * The constructor picks the login path from the location type: a workspace starts an asynchronous
 * login whose task is discarded, while an on-prem server logs in synchronously and shows any
 * exception's message as an error.
 */
using Melnotro.Controls.Wpf;
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;
using Melnotro.WSM.Dialogs.LibraryDialog.Helpers;
using System;
using System.Windows.Input;

namespace Melnotro.WSM.Dialogs.LibraryDialog.ViewModels
{
    public class WorkspaceInfoViewModel : NotifyPropertyChangedBase, Interfaces.IWorkspaceInfoViewModel
    {
        public string WorkspaceId { get; }
        public string WorkspaceName { get; }
        /// <summary>
        /// Plain auto-property, so setting it raises no change notification.
        /// </summary>
        public bool IsConnected { get; set; }

        public ICommand ConnectWorkSpaceCommand { get; }

        public LocationType LocationType { get; }

        public WorkspaceInfoViewModel(string workspaceId, string workspaceName, LocationType locationType)
        {
            this.WorkspaceId = workspaceId;
            this.WorkspaceName = workspaceName;
            this.LocationType = locationType;

            // Any other location type leaves ConnectWorkSpaceCommand null.
            switch (LocationType)
            {
                case LocationType.Workspace:
                    // The returned task is not awaited, so the command returns at once and the
                    // login's outcome isn't observed here.
                    ConnectWorkSpaceCommand = new SimpleCommand(() =>
                    {
                        // ReSharper disable once UnusedVariable
                        var _ = ServerHelper.AfsManager.LoginWorkspace_Async(WorkspaceId);
                    });
                    break;

                case LocationType.OnPremServer:
                    ConnectWorkSpaceCommand = new SimpleCommand(() =>
                    {
                        LoginToOnPremServer();
                    });
                    break;

            }
        }

        private void LoginToOnPremServer()
        {
            try
            {
                ServerHelper.DXPServerManager.Login(WorkspaceId);
            }
            catch (Exception exception)
            {
                Messages.ShowError(exception.Message);
            }
        }
    }
}
