using System;
using System.Diagnostics;
using JetBrains.Annotations;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.Core;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using Melnotro.ProjectDialogs.UI.ViewModels.Common.ParameterEditor;
using Melnotro.ProjectDialogs.UI.ViewModels.Common.ProjectSharing;
using Melnotro.Edp.Interfaces.WorkspaceManager;
using RT_ProjectDialogs;
using RT_VcsInterfaces;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Projects
{
    /// <summary>
    /// A project kept on the connected server: besides the local details it has a server folder,
    /// a folder inside its repository, and whether it is under version control or kept in an
    /// external repository that has to be migrated.
    /// </summary>
    public class ProjectDetailsCloudViewModel : ProjectDetailsVcsViewModel
    {
        private readonly INewProjectValidator projectValidator;
        private readonly IMessageBoxService messageBoxService;
        private string serverFolder;
        private string repositoryFolder;
        private bool useVersionControl = true;

        public ProjectDetailsCloudViewModel(IActiveConnectionProvider activeConnectionProvider,
                                            [NotNull] IProjectService projectService,
                                            INewProjectValidator projectValidator,
                                            IRcsMenuManager menuManager,
                                            IVersionControlProvider vcsProvider,
                                            IMessageBoxService messageBoxService,
                                            IMainDialogService mainDialogService,
                                            CreateProjectModel model,
                                            ParameterEditorViewModel parametersVm,
                                            ProjectSharingViewModel projectSharing,
                                            [NotNull] DefaultProjectAclViewModel sharingPermissionsVm)
            : base(projectService, model, parametersVm, sharingPermissionsVm, vcsProvider)
        {
            this.projectValidator = projectValidator;
            this.messageBoxService = messageBoxService;
            ProjectSharing = projectSharing;
        }

        /// <summary>
        /// Raised by the view when its expandable part is shown or hidden, so the dialog can grow
        /// or shrink by its size.
        /// </summary>
        internal event EventHandler<VisibleChangedEventArgs> ExpandableContentVisibleChanged;

        public ProjectSharingViewModel ProjectSharing { get; }

        public bool IsConnectedToWorkspace => DXP.Edms.IsConnectedToWorkspace();

        public bool SimpleSyncSupport => ProjectService.SimpleSyncSupport;

        public string ProjectFullPath { get; set; }

        public IMakeAvailableOnlineValidator Validator { get; set; }

        public string ServerFolder
        {
            get => serverFolder;
            set
            {
                Set(ref serverFolder, value);
                RaiseValidateProperty(nameof(ServerFolder));
            }
        }

        public string RepositoryFolder
        {
            get => repositoryFolder;
            set
            {
                Set(ref repositoryFolder, value);
                RaiseValidateProperty(nameof(RepositoryFolder));
            }
        }

        /// <summary>
        /// A folder inside the repository applies only to a project under version control in an
        /// internal repository.
        /// </summary>
        public bool IsRepositoryFolderAvailable => UseVersionControl && !IsExternalRepository;

        public bool UseVersionControl
        {
            get => useVersionControl;
            set
            {
                Set(ref useVersionControl, value);
                OnPropertyChanged(nameof(IsRepositoryFolderAvailable));
            }
        }

        public bool IsExternalRepository { get; set; }

        public string ExternalRepository { get; set; }

        public bool MigrationFromExternalVcsIsNecessary { get; set; }

        /// <summary>
        /// The project leaves its external repository only when it goes under the server's
        /// version control.
        /// </summary>
        public bool DoMigrationFromExternalVcs => MigrationFromExternalVcsIsNecessary && UseVersionControl;

        public IVcsDesignVault VcsDesignVaultForMigrateTo => DoMigrationFromExternalVcs ? Repository?.Provider : null;

        public void SetBaseServerFolder(string baseServerFolder)
        {
            ServerFolder = baseServerFolder;
        }

        public void SetDefaultRepositoryFolder(string folder)
        {
            RepositoryFolder = folder;
        }

        /// <summary>
        /// An external repository must be reached by an address the version control supports;
        /// otherwise the user is told, when asked to, and false is returned.
        /// </summary>
        public bool CheckSupportedExternalVcsProtocol(bool showMessage)
        {
            if (!IsExternalRepository || string.IsNullOrEmpty(ExternalRepository))
                return true;

            var supported = Uri.TryCreate(ExternalRepository, UriKind.Absolute, out var address)
                && (address.Scheme == Uri.UriSchemeHttp || address.Scheme == Uri.UriSchemeHttps || address.Scheme == Uri.UriSchemeFile
                    || address.Scheme == "svn" || address.Scheme == "ssh");
            if (!supported && showMessage)
                messageBoxService.ShowWarning("Make Available Online", $"The repository address '{ExternalRepository}' uses a protocol that is not supported.", null);
            return supported;
        }

        /// <summary>
        /// projectValidate also checks the server folder and the repository folder.
        /// </summary>
        public override bool Validate(bool projectValidate = true, Stopwatch executionTimer = null)
        {
            var valid = base.Validate(projectValidate, executionTimer);
            if (!projectValidate)
                return valid;
            RaiseValidateProperty(nameof(ServerFolder));
            RaiseValidateProperty(nameof(RepositoryFolder));
            return CanCreate();
        }

        protected override string ValidateProperty(string propertyName)
        {
            string error;
            switch (propertyName)
            {
                case nameof(ServerFolder):
                    return projectValidator.ValidateServerFolder(ServerFolder, out error) ? null : error;
                case nameof(RepositoryFolder):
                    return !IsRepositoryFolderAvailable || projectValidator.ValidateRepositoryFolder(RepositoryFolder, out error) ? null : error;
                default:
                    return base.ValidateProperty(propertyName);
            }
        }

        protected override string GetStorageKind()
        {
            return TStorageKind.Cloud.ToString();
        }
    }
}
