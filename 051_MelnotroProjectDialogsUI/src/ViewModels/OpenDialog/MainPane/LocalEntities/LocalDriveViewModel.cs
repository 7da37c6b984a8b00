/*
 * Wraps a drive record as a folder view model, so a drive lists its content and links to its
 * parent like any folder. It also copies the drive's name, type and sizes for display.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities {
    using Melnotro.ProjectDialogs.Interfaces.Dto;

    public class LocalDriveViewModel : LocalFolderViewModel {
        public LocalDriveViewModel(LocalDrive driveDto, LocalFolderViewModel thisPcFolder,
                                   LocalFolderViewModelFactory folderContentFactory)
            : base(driveDto, thisPcFolder, folderContentFactory) {
            FullName = driveDto.FullName;
            DriveType = driveDto.DriveType;
            // Sizes are kept as the strings the record supplies, and nothing is parsed here.
            TotalSize = driveDto.TotalSize;
            FreeSpace = driveDto.FreeSpace;
        }

        public string FullName {
            get;
        }

        public string DriveType {
            get;
        }

        public string TotalSize {
            get;
        }

        public string FreeSpace {
            get;
        }
    }
}
