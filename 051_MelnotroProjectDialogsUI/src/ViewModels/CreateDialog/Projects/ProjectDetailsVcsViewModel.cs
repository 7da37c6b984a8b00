using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.Common.ParameterEditor;
using Melnotro.ProjectDialogs.UI.ViewModels.Common.ProjectSharing;
using Melnotro.Edp.Interfaces.WorkspaceManager;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Projects
{
    /// <summary>
    /// A new project kept in one of the version control repositories the host knows; the first
    /// repository is chosen until the user picks another.
    /// </summary>
    public class ProjectDetailsVcsViewModel : ProjectDetailsViewModel
    {
        protected readonly IVersionControlProvider VcsProvider;
        private List<Repository> repositories = new List<Repository>();
        private Repository repository;

        public ProjectDetailsVcsViewModel([NotNull] IProjectService projectService, CreateProjectModel model, ParameterEditorViewModel parametersVm,
            [NotNull] DefaultProjectAclViewModel sharingPermissions, IVersionControlProvider vcsProvider)
            : base(projectService, model, parametersVm, sharingPermissions)
        {
            VcsProvider = vcsProvider;
        }

        public List<Repository> Repositories
        {
            get => repositories;
            private set => Set(ref repositories, value);
        }

        public Repository Repository
        {
            get => repository;
            set => Set(ref repository, value);
        }

        public override void Init()
        {
            base.Init();
            Repositories = VcsProvider.GetRepositories() ?? new List<Repository>();
            // A repository chosen before stays chosen while the host still knows it.
            Repository = Repositories.FirstOrDefault(r => r.Guid == Repository?.Guid) ?? Repositories.FirstOrDefault();
        }

        protected override string GetStorageKind()
        {
            return TStorageKind.VCS.ToString();
        }
    }
}
