/*
 * Turns a local project record into a list item with its managed flag and project type. It also
 * holds an icon path chosen from the project path, vault identifier and managed flag, and keeps
 * the record for use inside the assembly.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities {
    using Melnotro.ProjectDialogs.Interfaces;
    using Dto = Melnotro.ProjectDialogs.Interfaces.Dto;

    public class LocalProjectViewModel : LocalEntityViewModel {
        public LocalProjectViewModel(Dto.LocalProject projectDto, IIconProvider iconProvider) : base(projectDto) {
            Dto = projectDto;
            IsManaged = projectDto.IsManaged;
            Type = projectDto.Type;
            // Path is read here after the base constructor has set it.
            ImageSrc = iconProvider.GetImagePathByProjectName(Path, projectDto.VaultGuid, IsManaged);
        }

        public bool IsManaged {
            get;
        }

        public Melnotro.ProjectDialogs.Interfaces.Enums.ProjectType Type {
            get;
        }

        public string ImageSrc {
            get;
        }

        internal Dto.LocalProject Dto { get; }
    }
}
