using System.Windows.Input;
using Melnotro.Controls.Wpf;

namespace ProjectHistory.Connection
{
    /// <summary>
    /// The project's server as the history page offers it to connect to.
    /// </summary>
    public class WorkspaceConnectionViewModel : NotifyPropertyChangedBase
    {
        private WorkspaceConnectionViewModel(IWorkspaceConnectionInfo model)
        {
            Model = model;
            ConnectToWorkspaceCommand = new SimpleCommand(OnConnectToWorkspace);
        }

        public IWorkspaceConnectionInfo Model { get; }

        public string Name => Model.Name;

        public ICommand ConnectToWorkspaceCommand { get; }

        /// <summary>
        /// Null when the user can reach no server with that GUID.
        /// </summary>
        public static WorkspaceConnectionViewModel ForServerIfAvailable(string serverGuid)
        {
            return DxpHelper.Instance.TryGetServerConnectionInfo(serverGuid, out var connectionInfo)
                ? new WorkspaceConnectionViewModel(connectionInfo)
                : null;
        }

        private void OnConnectToWorkspace()
        {
            // Cloud workspaces need only the id; on-site servers take the id and the name.
            switch (Model.Type)
            {
                case WorkspaceConnectionType.Cloud:
                    DxpHelper.Instance.LoginToWorkspace(Model);
                    break;
                case WorkspaceConnectionType.Afs:
                    DxpHelper.Instance.LoginOnPremServer(Model.Id, Model.Name);
                    break;
            }
        }
    }
}
