/*
 * Backs a warning about a project's external files. It is visible only when the collection exists
 * and is not empty, its message includes the server type's UI name, and its command opens the
 * external-files dialog for the same files.
 */
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.UI.Properties;
using RT_ClientServerInterface;

namespace Melnotro.ProjectDialogs.UI.ViewModels.ProjectExternalFilesDialog
{
    public class ExternalFilesWarningViewModel : NotifyPropertyChangedBase
    {
        private readonly IExternalFiles externalFiles;

        public string WarningMessage { get; private set; }

        /// <summary>
        /// Computed on every read, with no change notification, so bindings see it only when they
        /// read it again.
        /// </summary>
        public bool IsVisible => externalFiles != null && externalFiles.Count() > 0;

        public ICommand OpenDialogCommand { get; }

        public ExternalFilesWarningViewModel(IExternalFiles externalFiles)
        {
            OpenDialogCommand = new SimpleCommand(OpenDialog);
            this.externalFiles = externalFiles;
            // The message is built once, in the constructor.
            WarningMessage = string.Format(Resources.ProjectExternalFilesWarningTemplate, DXP.Edms.GetServerTypeUIName());
            OnPropertyChanged(nameof(WarningMessage));
        }

        /// <summary>
        /// If the factory or the dialog comes back null, nothing happens.
        /// </summary>
        private void OpenDialog()
        {
            EDP.GlobalVars.EDPWorkspace.DM_GetProjectDialogsFactory()
                ?.CreateProjectExternalFilesDialog()
                ?.Run(externalFiles, false);
        }
    }
}
