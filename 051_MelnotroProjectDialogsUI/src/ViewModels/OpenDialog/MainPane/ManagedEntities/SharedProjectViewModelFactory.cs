/*
 * Creates shared project view models from server subject records and later fills in their
 * repository details on request. Create copies display data synchronously.
 * InitSharedProjectRepositoryParams is a separate async step that fetches an access token, then
 * the server project, then its VCS repository, in that order because each call needs the previous
 * result. Start and complete events bracket the fetch so listeners can show progress.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities {
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Dxp.Interfaces;
    using ProjectDialogs.Interfaces;
    using Sdk.DxpAppServer.Projects;
    using Sdk.DxpAppServer.SharingServiceProxy;
    using Sdk.DxpAppServer.VcsServiceProxy;

    public class SharedProjectViewModelFactory {
        readonly IIconProvider iconProvider;
        private readonly IActiveConnectionProvider activeConnectionProvider;
        private readonly IWorkspaceService workspaceService;
        private readonly IShareManagerProvider shareManagerProvider;

        public event EventHandler OnStartGetRepositoryParams;
        public event EventHandler OnGetRepositoryParamsComplete;

        public SharedProjectViewModelFactory(IActiveConnectionProvider activeConnectionProvider,
                                             IIconProvider iconProvider,
                                             IWorkspaceService workspaceService,
                                             IShareManagerProvider shareManagerProvider) {
            this.iconProvider = iconProvider;
            this.activeConnectionProvider = activeConnectionProvider;
            this.workspaceService = workspaceService;
            this.shareManagerProvider = shareManagerProvider;
        }


        public SharedProjectViewModel Create(DTOSubject subject) {
            var vm = new SharedProjectViewModel(subject);
            Init(vm, subject);
            return vm;
        }

        private void Init(SharedProjectViewModel project, DTOSubject subject) {
            // PcbProject is the default, replaced only by a parameter named ProjectType. With no
            // Parameters list or no such entry, the default stays; with duplicate entries, the
            // first one is used.
            project.ProjectType = "PcbProject";
            var param = subject.Parameters?.FirstOrDefault(p => p.Name == "ProjectType");
            if (param != null) {
                project.ProjectType = param.Value;
            }

            project.Description = subject.Description;
            project.CreatedByFirstName = subject.CreatedByFirstName;
            project.CreatedByLastName = subject.CreatedByLastName;
            project.OriginalTimestamp = subject.OriginalTimestamp;
            project.CanDownload = subject.CanDownload;

            // The icon lookup uses the final project type, so it must run after the parameter
            // check.
            project.ImageSrc = iconProvider.GetIconPathByDocumentKind(project.ProjectType, ImageSize.Medium);
        }

        public async Task InitSharedProjectRepositoryParams(SharedProjectViewModel project) {
            var tennantID = project.GetTennantId();
            var subjID = project.GetSubjectId();
            var projectID = project.GetProjectID();

            // Both events are raised with a null sender and null arguments.
            OnStartGetRepositoryParams?.Invoke(null, null);

            try {
                Project serverProject;
                VcsRepositoryInfo repo;
                var token = await shareManagerProvider.GetTokenForSubjectAsync(tennantID, subjID);
                serverProject = await workspaceService.GetServerProjectByID(tennantID, projectID, token);
                repo = await workspaceService.GetVCSRepositoryByID(tennantID, serverProject.RepositoryGUID, token);
                // The project's fields are assigned only after all three calls succeed. If any
                // call fails, the project keeps its earlier values, the exception propagates, and
                // the finally block still raises the complete event.
                project.ProjectRepo = repo;
                project.ServerProject = serverProject;
                project.IsRepositoryParamsSet = true;
            }
            finally {
                OnGetRepositoryParamsComplete?.Invoke(null, null);
            }
        }
    }
}
