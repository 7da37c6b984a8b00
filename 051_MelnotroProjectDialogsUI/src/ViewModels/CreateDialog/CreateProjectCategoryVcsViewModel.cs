/*
 * Version-control create-project category that reuses the base template and details flow with a
 * VCS details view model. It reports Vcs as both category and location type and is named "Version
 * Control".
 */
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Projects;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog
{
    public class CreateProjectCategoryVcsViewModel : CreateProjectCategoryBaseViewModel
    {
        public CreateProjectCategoryVcsViewModel(IProjectService projectService,
            IActiveConnectionProvider connectionProvider,
            ProjectDetailsVcsViewModel projectViewModel) : base(projectService, connectionProvider, projectViewModel)
        {
            // Turns off repository validation on the details view model as soon as this category
            // is built.
            projectViewModel.CanValidateRepository = false;
        }

        public override string Name => "Version Control";
        public override ProjectCategoryType CategoryType => ProjectCategoryType.Vcs;
        public override LocationType Location => LocationType.Vcs;
    }
}
