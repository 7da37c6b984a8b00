/*
 * Represents the cloud-connection category of the create-project dialog. It shows only while a
 * connection is active and managed project creation has not been taken over. Its name comes from
 * the server, and its location depends on whether the connection is a workspace.
 */
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Projects;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog
{
    public class CreateProjectCategoryCloudViewModel : CreateProjectCategoryBaseViewModel
    {
        private string name;

        public CreateProjectCategoryCloudViewModel(
            IActiveConnectionProvider connectionProvider,
            IProjectService projectService,
            ProjectDetailsCloudViewModel projectViewModel) : base(projectService, connectionProvider, projectViewModel)
        {
            // Repository validation is turned off on the details view model passed in.
            projectViewModel.CanValidateRepository = false;
        }

        /// <summary>
        /// The server name is fetched once and cached. A null result is not cached, so it is asked
        /// for again on the next read.
        /// </summary>
        public override string Name => name ?? (name = ConnectionProvider.GetServerName());
        public override ProjectCategoryType CategoryType => ProjectCategoryType.Connection;
        protected override bool SupportIntergratedLibraryProject => false;
        protected override bool SupportScriptProject => false;
        public override bool IsShown => ConnectionProvider.IsConnected && !ProjectService.IsManagedProjectCreationTakenOver();
        public override LocationType Location
        {
            get
            {
                // A workspace connection reports Melnotro365; any other connection reports
                // Connect.
                if (!ConnectionProvider.IsWorkspace)
                {
                    return LocationType.Connect;
                }
                return LocationType.Melnotro365;
            }
        }
    }
}
