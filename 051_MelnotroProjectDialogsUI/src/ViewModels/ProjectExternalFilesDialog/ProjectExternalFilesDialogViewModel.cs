/*
 * Backs a dialog that lists a project's external files. Initialize supplies the rows, the
 * cancel-button flag and a message containing the server type name, and records the focused
 * project's folder. OK closes with a true result, and Cancel closes without setting one. Each row
 * splits its path into folder and file name and can reveal the file in Explorer.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes.Utils;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.Properties;

namespace Melnotro.ProjectDialogs.UI.ViewModels.ProjectExternalFilesDialog
{
    public class ProjectExternalFilesDialogViewModel : NotifyPropertyChangedBase
    {
        private readonly IMainDialogService dialogService;
        private string projectFolder;

        public List<ExternalFileInfoViewModel> ExternalFiles { get; private set; }

        public bool ShowCancelButton { get; private set; }

        public string DialogMessage { get; private set; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        public ICommand OpenProjectFolderCommand { get; }

        public ProjectExternalFilesDialogViewModel(IMainDialogService dialogService)
        {
            ExternalFiles = new List<ExternalFileInfoViewModel>();
            OkCommand = new SimpleCommand(Ok);
            CancelCommand = new SimpleCommand(Cancel);
            OpenProjectFolderCommand = new SimpleCommand(OpenProjectFolder);

            this.dialogService = dialogService;
        }

        /// <summary>
        /// Call this before showing the dialog: the message and the folder are set only here, so
        /// until then the open-folder command does nothing.
        /// </summary>
        public void Initialize(List<ExternalFileInfoViewModel> externalFiles, bool showCancelButton)
        {
            ExternalFiles = externalFiles;
            OnPropertyChanged(nameof(ExternalFiles));
            ShowCancelButton = showCancelButton;
            OnPropertyChanged(nameof(ShowCancelButton));
            DialogMessage = string.Format(Resources.ProjectExternalFilesDialogMessageTemplate, DXP.Edms.GetServerTypeUIName());
            OnPropertyChanged(nameof(DialogMessage));

            // The focused project is read when Initialize runs; a missing project or empty path
            // leaves the folder unset.
            string projectFullPath = DXP.GlobalVars.Client.GetDXPWorkspace().DM_FocusedProject()?.DM_ProjectFullPath();
            if (!string.IsNullOrEmpty(projectFullPath))
            {
                projectFolder = Path.GetDirectoryName(projectFullPath);
            }
        }

        private void Ok()
        {
            dialogService.Result = true;
            dialogService.Close();
        }

        private void Cancel()
        {
            // Result is not set here.
            dialogService.Close();
        }

        private void OpenProjectFolder()
        {
            // The folder is checked again at click time, because it may have been removed since
            // Initialize.
            if (!string.IsNullOrEmpty(projectFolder) && Directory.Exists(projectFolder))
            {
                ProcessHelper.SafeStartProcess(projectFolder);
            }
        }
    }

    public class ExternalFileInfoViewModel : NotifyPropertyChangedBase
    {
        private string fullFilePath;

        public string FolderPath { get; }

        public string FileName { get; }

        public string UsedIn { get; }

        public ICommand OpenFolderCommand { get; }

        public ExternalFileInfoViewModel(string filePath, string usedIn)
        {
            fullFilePath = filePath;

            FolderPath = Path.GetDirectoryName(filePath);
            // The file name gets a leading backslash so it reads as the end of FolderPath; for
            // example, C:\P\a.txt shows "C:\P" and "\a.txt".
            FileName = $"\\{Path.GetFileName(filePath)}";
            // Only the file name of the document that uses the file is kept.
            UsedIn = Path.GetFileName(usedIn);

            OpenFolderCommand = new SimpleCommand(OpenFolder);
        }

        /// <summary>
        /// Selects the file in Explorer when it exists; otherwise it opens the folder if the folder
        /// still exists, and does nothing when neither exists.
        /// </summary>
        private void OpenFolder()
        {
            if (!string.IsNullOrEmpty(fullFilePath))
            {
                if (File.Exists(fullFilePath))
                {
                    // Explorer's /select switch highlights the file, and the quotes keep paths
                    // with spaces intact.
                    string parameters = $"/select, \"{fullFilePath}\"";

                    ProcessHelper.SafeStartProcess("explorer.exe", parameters);
                }
                else if (Directory.Exists(FolderPath))
                {
                    ProcessHelper.SafeStartProcess(FolderPath);
                }
            }
        }
    }
}
