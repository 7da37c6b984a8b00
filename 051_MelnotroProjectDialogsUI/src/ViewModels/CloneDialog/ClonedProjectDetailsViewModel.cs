/*
 * Fills in the details of the target project for a clone, starting from a source Project, and
 * turns them into a ClonedManagedProject once they pass validation. Init must run before
 * TryGetValidTargetProject. It runs the base initialization, then sets defaults from the source
 * for the name, repository folder, repository, local storage and version-control flag.
 * TryGetValidTargetProject runs the base Validate and, only when that succeeds, hands this view
 * model to TargetProjectBuilder, which reads its name, folders, storage and parameters.
 */
using System;
using System.Linq;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Mappers;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using Melnotro.ProjectDialogs.UI.ViewModels.Common.ParameterEditor;
using Melnotro.ProjectDialogs.UI.ViewModels.Common.ProjectSharing;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Projects;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CloneDialog
{
    /// <summary>
    /// Project details of target project while cloning
    /// </summary>
    public class ClonedProjectDetailsViewModel : ProjectDetailsCloudViewModel
    {
        private const string ClonedProjectNameSuffix = " - Copy";
        private readonly IProjectParameterToFeatureMapper projectParameterToFeatureMapper;
        private readonly TargetProjectBuilder targetProjectBuilder;
        
        public ClonedProjectDetailsViewModel(IActiveConnectionProvider activeConnectionProvider,
                                             IProjectService projectService,
                                             INewProjectValidator projectValidator,
                                             IRcsMenuManager menuManager,
                                             IVersionControlProvider vcsProvider,
                                             IMessageBoxService messageBoxService,
                                             IMainDialogService mainDialogService,
                                             CreateProjectModel model,
                                             ParameterEditorViewModel parametersVm,
                                             ProjectSharingViewModel projectSharing,
                                             IProjectParameterToFeatureMapper projectParameterToFeatureMapper,
                                             TargetProjectBuilder targetProjectBuilder,
                                             DefaultProjectAclViewModel sharingPermissionsVm)
            : base(activeConnectionProvider,
                   projectService,
                   projectValidator,
                   menuManager,
                   vcsProvider,
                   messageBoxService,
                   mainDialogService,
                   model,
                   parametersVm,
                   projectSharing,
                   sharingPermissionsVm)
        {
            this.projectParameterToFeatureMapper = projectParameterToFeatureMapper;
            this.targetProjectBuilder = targetProjectBuilder;
        }


        public void Init(Project sourceProject)
        {
            if (sourceProject == null)
            {
                throw new ArgumentNullException(nameof(sourceProject));
            }

            base.Init();

            // NAME is used when it is non-empty, otherwise HRID is used; for NAME "Board" the
            // default name becomes "Board - Copy".
            var defaultNameBase = !string.IsNullOrEmpty(sourceProject.NAME) ? sourceProject.NAME : sourceProject.HRID;     
            SetDefaultProjectName(defaultNameBase + ClonedProjectNameSuffix);
            // The repository folder default comes from Name as it stands after the default project
            // name has been set.
            SetDefaultRepositoryFolder(Name);

            if (!string.IsNullOrEmpty(sourceProject.REPOSITORYGUID))
            {
                // Repository guids are compared ignoring case; when no repository matches,
                // Repository keeps the value it had after base initialization.
                var repo = Repositories.FirstOrDefault(_ => string.Equals(_.Guid, sourceProject.REPOSITORYGUID, StringComparison.OrdinalIgnoreCase));
                if (repo != null)
                {
                    Repository = repo;
                }
            }

            // Runs after the repository is chosen, so the local storage default follows the
            // selected repository; with no repository a null default is passed.
            SetDefaultLocalStorage(Repository?.DefaultWorkingCopy);
            
            if (sourceProject.Parameters != null)
            {
                // Version control is switched off when the source carries the simple-sync
                // parameter; when Parameters is null the flag keeps the value the base set.
                UseVersionControl = !projectParameterToFeatureMapper.HasSimpleSyncParameter(sourceProject.Parameters);
            }
        }

        
        public bool TryGetValidTargetProject(out ClonedManagedProject targetProject)
        {
            // targetProject is null whenever the method returns false.
            targetProject = null;
            
            if (!Validate())
            {
                return false;
            }

            targetProject = targetProjectBuilder.Build(this);
            return true;
        }


        protected override string GetDefaultProjectName()
        {
            return Name;
        }
    }
}
