/*
 * Backs a dialog that lists duplicated project files. It can open the focused project's folder,
 * show clone help, or close with a true result. The folder is captured once, from the project
 * focused when the view model is built, and Initialize supplies the file list afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes.Utils;
using Melnotro.ProjectDialogs.Interfaces;

namespace Melnotro.ProjectDialogs.UI.ViewModels.DuplicatedProjectFilesDialog
{
    public class DuplicatedProjectFilesDialogViewModel : NotifyPropertyChangedBase
    {
        private readonly IMainDialogService dialogService;
        private string projectFolder;

        public List<string> DuplicatedFiles { get; private set; }

        public ICommand OkCommand { get; }

        public ICommand OpenProjectFolderCommand { get; }

        public ICommand OpenCloneDetailsCommand { get; }


        public DuplicatedProjectFilesDialogViewModel(IMainDialogService dialogService)
        {
            DuplicatedFiles = new List<string>();
            OkCommand = new SimpleCommand(Ok);
            OpenProjectFolderCommand = new SimpleCommand(OpenProjectFolder);
            OpenCloneDetailsCommand = new SimpleCommand(OpenCloneDetails);

            this.dialogService = dialogService;

            // The folder stays null when no project is focused or its path is empty, and then the
            // open-folder command does nothing.
            string projectFullPath = DXP.GlobalVars.Client.GetDXPWorkspace().DM_FocusedProject()?.DM_ProjectFullPath();
            if (!string.IsNullOrEmpty(projectFullPath))
            {
                projectFolder = Path.GetDirectoryName(projectFullPath);
            }
        }

        public void Initialize(List<string> duplicatedFiles)
        {
            // The caller's list is stored as is, not copied, and the change is announced so bound
            // views refresh.
            DuplicatedFiles = duplicatedFiles;
            OnPropertyChanged(nameof(DuplicatedFiles));
        }

        private void Ok()
        {
            // Result is set before Close so the caller sees a confirmed dialog.
            dialogService.Result = true;
            dialogService.Close();
        }

        private void OpenProjectFolder()
        {
            // The folder is checked again at click time, because it may have been removed since
            // construction.
            if (!string.IsNullOrEmpty(projectFolder) && Directory.Exists(projectFolder))
            {
                ProcessHelper.SafeStartProcess(projectFolder);
            }
        }

        private void OpenCloneDetails()
        {
            Melnotro.Controls.Wpf.HelpLogic.ShowHelp("WorkspaceManager", "CloneProjectDialogForm", string.Empty);
        }
    }
}
