using Melnotro.VersionControl.Contracts.Models.Dialogs;

namespace Melnotro.VersionControl.Wpf.ViewModels
{
    public partial class AddProjectToVcsViewModel
    {
        /// <summary>
        /// The files a dialog lists: every file when a project is added, the changed ones for a
        /// commit, the outdated ones for an update.
        /// </summary>
        private FilesProvider GetFilesProvider()
        {
            switch (DialogType)
            {
                case DialogType.Update:
                    return vcsFileService.GetOutdatedFiles;
                case DialogType.Commit:
                    return vcsFileService.GetChangedFiles;
                default:
                    return vcsFileService.GetFiles;
            }
        }
    }
}
