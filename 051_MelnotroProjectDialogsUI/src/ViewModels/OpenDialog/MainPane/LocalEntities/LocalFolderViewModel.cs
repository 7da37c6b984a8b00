/*
 * Gives a folder a parent link and a content object requested from the factory during
 * construction. The content exists from the start but stays empty until InitializeAsync runs.
 * Ancestry is tested by walking ParentFolder links up to a folder whose parent is null.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities {
    using DxDto = Melnotro.ProjectDialogs.Interfaces.Dto;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;

    using OpenDialogInterface = Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;

    // Represents a folder (possibly this PC) on the local file system
    [DebuggerDisplay("{Name}")]
    public class LocalFolderViewModel : LocalEntityViewModel, OpenDialogInterface.IFolderWithPathViewModel {
        public LocalFolderViewModel(DxDto.LocalFolder folderDto, LocalFolderViewModel parentFolder, LocalFolderViewModelFactory folderContentFactory) : base(folderDto) {
            ParentFolder = parentFolder;
            Content = folderContentFactory.Create(this);
        }

        public OpenDialogInterface.IFolderViewModel ParentFolder {
            get;
            set;
        }

        public bool IsSubfolder(OpenDialogInterface.IFolderViewModel folder) {
            var current = ParentFolder;
            // The walk starts from the parent, so a folder is never its own subfolder. For This PC
            // > C: > Work, Work.IsSubfolder(This PC) matches on the second step. The loop ends
            // when a null parent is reached.
            do {
                if (ReferenceEquals(current, folder)) {
                    return true;
                }
                current = current?.ParentFolder;
            } while (current != null);
            return false;
        }

        public IEnumerable<OpenDialogInterface.IFolderViewModel> GetSubfolders() {
            return Content.GetSubfolders();
        }

        public LocalFolderContentViewModel Content {
            get;
        }

        public async Task InitializeAsync(CancellationToken token) {
            await Content.InitializeAsync();
        }

    }
}
