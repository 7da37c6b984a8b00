/*
 * Backs the open dialog's info pane by exposing the shared selection manager and a command that
 * opens a copy of the selected project.
 */
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog
{
    /// <summary>
    /// This contains all fields and properties that makes visible info pane of open project dialog
    /// </summary>
    public class InfoPaneViewModel : NotifyPropertyChangedBase
    {
        public InfoPaneViewModel(ISelectedItemManagerViewModel selectedItemManager)
        {
            SelectedItemManager = selectedItemManager;

            OpenProjectCopyCommand = new SimpleCommand(OnOpenProjectCopy); 
        }


        private void OnOpenProjectCopy()
        {
            // Each use is recorded as an analytics feature event before the selection manager's
            // CloneCommand runs with a null parameter.
            Analytics.TrackServerScopeFeature("Project", "Open.OpenProjectCopy");
            SelectedItemManager.CloneCommand.Execute(null);
        }


        public ISelectedItemManagerViewModel SelectedItemManager { get; }

        public ICommand OpenProjectCopyCommand { get; }
    }
}
