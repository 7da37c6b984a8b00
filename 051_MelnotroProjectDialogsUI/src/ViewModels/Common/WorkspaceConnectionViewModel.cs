/*
 * Wraps one workspace connection entry and offers a command that logs in through the active
 * connection provider in the way the entry's type requires.
 */
using System.Windows.Input;

using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;

namespace Melnotro.ProjectDialogs.UI.ViewModels.Common
{
    public class WorkspaceConnectionViewModel : NotifyPropertyChangedBase
    {
        private readonly IActiveConnectionProvider connectionProvider;
        public ICommand ConnectToWorkspaceCommand { get; }
       
        public WorkspaceConnectionInfo Model { get; }

        public WorkspaceConnectionViewModel(WorkspaceConnectionInfo model, IActiveConnectionProvider connectionProvider)
        {
            Model = model;
            this.connectionProvider = connectionProvider;
            ConnectToWorkspaceCommand = new SimpleCommand(OnConnectToWorkspace);

        }

        private void OnConnectToWorkspace()
        {
            // Managed cloud entries log in by Id, managed on-premises servers by Id and Name, and
            // custom entries open the provider's login UI; any other type value does nothing.
            switch (Model.Type)
            {
                case WorkspaceConnectionType.ManagedMelnotroCloud:
                    connectionProvider.LoginToWorkspace(Model.Id);
                    break;
                case WorkspaceConnectionType.ManagedOnPrem:
                    connectionProvider.LoginOnPremServer(Model.Id, Model.Name);
                    break;
                case WorkspaceConnectionType.Custom:
                    CustomLogin();
                    break;
            }
            
        }

        private void CustomLogin()
        {
            connectionProvider.LoginWithUI();
        }
    }
}
