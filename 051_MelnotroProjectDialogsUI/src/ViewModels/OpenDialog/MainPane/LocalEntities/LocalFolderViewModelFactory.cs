/*
 * Builds folder, drive and content view models, and hands every one the same providers, selection
 * manager and icon provider. Folder and content creation call back into each other: a folder's
 * constructor asks the factory for its content, and content asks it for subfolders.
 * CreateRecursivelyFromPath builds a chain from a synthetic This PC root down to a requested path.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities {
    using Dto = Melnotro.ProjectDialogs.Interfaces.Dto;
    using Interfaces = ProjectDialogs.Interfaces;
    using OpenDialogInterfaces = ViewModels.OpenDialog.Interfaces;

    public class LocalFolderViewModelFactory {
        private readonly Interfaces.ILocalFoldersProvider foldersProvider;
        private readonly Interfaces.ILocalProjectsProvider projectsProvider;
        private readonly OpenDialogInterfaces.ISelectedItemManagerViewModel selectedItemManager;
        private readonly Interfaces.IIconProvider iconProvider;

        public LocalFolderViewModelFactory(Interfaces.ILocalFoldersProvider foldersProvider,
                                           Interfaces.ILocalProjectsProvider projectsProvider,
                                           OpenDialogInterfaces.ISelectedItemManagerViewModel selectedItemManager,
                                           Interfaces.IIconProvider iconProvider) {
            this.foldersProvider = foldersProvider;
            this.projectsProvider = projectsProvider;
            this.selectedItemManager = selectedItemManager;
            this.iconProvider = iconProvider;
        }

        public LocalFolderViewModel Create(Dto.LocalFolder folderDto, LocalFolderViewModel parentFolder) {
            var driveDto = folderDto as Dto.LocalDrive;
            // Chooses by the record's runtime type, so a LocalDrive passed as a LocalFolder still
            // becomes a LocalDriveViewModel with drive details.
            return driveDto != null ? CreateFromDrive(driveDto, parentFolder) : CreateFromFolder(folderDto, parentFolder);
        }

        public LocalFolderContentViewModel Create(LocalFolderViewModel folder) {
            return new LocalFolderContentViewModel(folder, this, foldersProvider, projectsProvider, selectedItemManager, iconProvider);
        }

        public LocalFolderViewModel CreateFromFolder(Dto.LocalFolder folderDto, LocalFolderViewModel parentFolder) {
            return new LocalFolderViewModel(folderDto, parentFolder, this);
        }

        public LocalDriveViewModel CreateFromDrive(Dto.LocalDrive driveDto, LocalFolderViewModel thisPcFolder) {
            return new LocalDriveViewModel(driveDto, thisPcFolder, this);
        }

        /// <summary>
        /// Each call builds new objects for the whole chain and returns only the deepest folder.
        /// Its ancestors are reached through ParentFolder.
        /// </summary>
        public LocalFolderViewModel CreateRecursivelyFromPath(string folderPath) {
            var thisPcFolderDto = new Dto.LocalFolder {
                Name = "This PC",
                Path = string.Empty
            };
            // The root has a null parent, which is where IsSubfolder walks stop.
            var thisPcFolder = Create(thisPcFolderDto, null);
            if (string.IsNullOrEmpty(folderPath)) {
                // if the path is empty -- open "This PC" folder
                return thisPcFolder;
            }
            LocalFolderViewModel result = thisPcFolder;
            LocalFolderViewModel parentFolder = thisPcFolder;
            // Each record becomes a child of the previous one, so the provider's order must run
            // from the root down. For example, a drive entry then folder A gives A, whose parent
            // is the drive view model, whose parent is This PC. An empty sequence returns This PC.
            foreach (var folderDto in foldersProvider.GetFoldersFromRoot(folderPath)) {
                result = Create(folderDto, parentFolder);
                parentFolder = result;
            }

            return result;
        }
    }
}
