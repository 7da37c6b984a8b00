/*
 * Represents the local-projects category of the create-project dialog, with a fixed name, the
 * template category type and a local location; the rest comes from the base class.
 */
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Projects;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog
{
    public class CreateProjectCategoryLocalViewModel : CreateProjectCategoryBaseViewModel
    {
        /// <summary>
        /// The services are passed on in the base constructor's own order.
        /// </summary>
        public CreateProjectCategoryLocalViewModel(IProjectService projectService, IActiveConnectionProvider connectionProvider, ProjectDetailsViewModel projectViewModel) : base(projectService, connectionProvider, projectViewModel)
        {
        }

        public override string Name => "Local Projects";
        public override ProjectCategoryType CategoryType => ProjectCategoryType.Template;
        public override LocationType Location => LocationType.Local;
    }
}
