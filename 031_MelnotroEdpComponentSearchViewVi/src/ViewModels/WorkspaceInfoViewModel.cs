using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Rt_EDMS;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    /// <summary>
    /// A workspace the user can connect the panel to.
    /// </summary>
    public class WorkspaceInfoViewModel : BaseDisplayViewModel
    {
        public WorkspaceInfoViewModel(string guid, string name, IEDMS_AFSManager afsManager)
            : base(guid, name)
        {
            ConnectCommand = new SimpleCommand(() => afsManager.LoginWorkspace_Async(guid));
        }

        public ICommand ConnectCommand { get; }
    }
}
