/*
 * Holds the project-details step of project creation: name, description and local storage live in
 * the shared CreateProjectModel, and the properties here edit, validate and serialize them.
 * Choosing a local storage, or a template of a different project type, regenerates a default name
 * that is suffixed _1, _2 and so on until no folder of that name exists in the storage. Names
 * typed by the user are validated immediately, while default names are pushed as non-manual
 * updates without a validation request. BuildParameters and GetProjectFileName read
 * Model.Template.Kind, so a template must be set first, and subclasses override the virtual hooks
 * for storage kind, repository checks and control visibility.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;

using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Projects;
using Melnotro.ProjectDialogs.UI.ViewModels.Common.ParameterEditor;
using Melnotro.ProjectDialogs.UI.ViewModels.Common.ProjectSharing;
using Melnotro.Sdk.DxpAppServer.Projects;

using JetBrains.Annotations;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Projects
{
    public class ProjectDetailsViewModel : ValidatableViewModelBase
    {
        /// <summary>
        /// Single source of truth for the entered values; every property getter reads from it and
        /// every setter writes through it.
        /// </summary>
        protected readonly CreateProjectModel Model;
        protected readonly IProjectService ProjectService;
        /// <summary>
        /// Cached once per type and used by TryValidateProjectNameCharacters to reject names that
        /// could not be folder or file names.
        /// </summary>
        private static readonly char[] invalidProjectNameChars = Path.GetInvalidFileNameChars().ToArray();

        public ProjectDetailsViewModel([NotNull] IProjectService projectService, CreateProjectModel model, ParameterEditorViewModel parametersVm,
            [NotNull] DefaultProjectAclViewModel sharingPermissions)
        {
            ProjectService = projectService;
            Model = model;

            SelectLocalStorageCommand = new SimpleCommand(SelectLocalStorage);
            ParametersEditor = parametersVm;
            DefaultSharingPermissions = sharingPermissions;
        }

        public string Name
        {
            get { return Model.Name; }
            // User edits go through UpdateProjectName as manual, so they are trimmed and then
            // validated.
            set { UpdateProjectName(value, true); }
        }

        public string Description
        {
            get { return Model.Description; }
            set
            {
                Model.Description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }

        public string LocalStorage
        {
            get { return Model.LocalStorage; }
            set
            {
                // After storing the user's choice, the name is regenerated so the default stays
                // unique inside the newly chosen folder.
                Model.UpdateLocalStorage(value, true);
                RaisePropertyChanged();
                RaiseValidateProperty(nameof(LocalStorage));
                SetDefaultProjectName(GenerateProjectName());
            }
        }

        /// <summary>
        /// Read by IsRepositoryValidationRequired; subclasses can override that method to ignore
        /// this flag.
        /// </summary>
        public bool CanValidateRepository { get; set; }

        #region ICommands

        public ParameterEditorViewModel ParametersEditor { get; }

        public DefaultProjectAclViewModel DefaultSharingPermissions { get; }

        public ICommand SelectLocalStorageCommand { get; }

        #endregion ICommands

        public virtual void Init()
        {
            DefaultSharingPermissions?.InitializeSharingSettings();
        }

        public virtual void UpdateControlsVisibility()
        {
            //nothing
        }

        public void UpdateTemplate([NotNull] ProjectTemplateViewModel template)
        {
            // Compared before assigning; with no previous template the left side is null, which
            // differs from any non-null ProjectType, so the first template produces a default
            // name.
            var isProjectTypeChanged = Model.Template?.ProjectType != template.ProjectType;
            Model.Template = template;
            if (isProjectTypeChanged)
                SetDefaultProjectName(GenerateProjectName());
            UpdateControlsVisibility();
        }

        public virtual bool CanCreate()
        {
            // HasErrors comes from ValidatableViewModelBase and reflects the messages returned by
            // ValidateProperty.
            return !HasErrors;
        }

        public virtual bool Validate(bool remote = true, Stopwatch stopwatch = null)
        {
            // The current values are passed explicitly so both checks run even if the user never
            // touched the fields.
            RaiseValidateProperty(nameof(Name), Name);
            RaiseValidateProperty(nameof(LocalStorage), LocalStorage);
            return CanCreate();
        }

        public void SetDefaultProjectName(string projectName)
        {
            // Non-manual, so no validation is raised for a generated name.
            UpdateProjectName(projectName, false);
        }

        public void SetDefaultLocalStorage(string localStorage)
        {
            // Unlike the name, storage is validated even for default values because
            // UpdateLocalStorage always raises validation.
            UpdateLocalStorage(localStorage, false);
            SetDefaultProjectName(GenerateProjectName());
        }

        public string BuildParameters()
        {
            var parameters = new DXP.ParameterList();
            BuildParameters(parameters);
            return parameters.ToString();
        }

        public ProjectParameter[] GetProjectParameters()
        {
            // Rows with a null or empty name are dropped, so blank editor lines never reach the
            // project.
            return
                ParametersEditor.Parameters.Where(p => !string.IsNullOrEmpty(p.Name)).Select(p => new ProjectParameter(p.Name, p.Value)).ToArray();
        }

        protected virtual void BuildParameters([NotNull] DXP.ParameterList parameterList)
        {
            parameterList.AddParameter("StorageKind", GetStorageKind());
            parameterList.AddParameter("Kind", GetProjectKind());
            //create separated folder for each project
            parameterList.AddParameter("MakeSeparatedFolder", "True");
            // Name plus the default extension for the template's kind, without doubling an
            // extension the user already typed.
            parameterList.AddParameter("Filename", GetProjectFileName());
            parameterList.AddParameter("Template", GetTemplate());
            parameterList.AddParameter("TargetFolder", LocalStorage);
        }

        /// <summary>
        ///     We retrieve the Project path of the WSP from the selected template
        /// </summary>
        private string GetTemplate()
        {
            if (!string.IsNullOrEmpty(Model.Template?.ProjectLink))
            {
                // Returns the template's project link, or an empty string when there is no
                // template or no link.
                return Model.Template?.ProjectLink;
            }

            return string.Empty;
        }

        private string GetProjectKind()
        {
            // Requires Model.Template to be non-null.
            return Model.Template.Kind;
        }

        protected virtual string GetDefaultProjectName()
        {
            return Model.Template?.DefaultProjectName;
        }

        private string GenerateProjectName()
        {
            var defaultProjectName = GetDefaultProjectName();
            // Example: LocalStorage C:\Work and default PCB_Project, with folders PCB_Project and
            // PCB_Project_1 both present, returns PCB_Project_2.
            if (string.IsNullOrEmpty(LocalStorage) || string.IsNullOrEmpty(defaultProjectName) || !Directory.Exists(Path.Combine(LocalStorage, defaultProjectName)))
            {
                return defaultProjectName;
            }

            var number = 1;
            // Ends only when a free suffixed name is found.
            while (true)
            {
                var generatedName = $"{defaultProjectName}_{number}";
                if (!Directory.Exists(Path.Combine(LocalStorage, generatedName)))
                {
                    return generatedName;
                }

                ++number;
            }
        }

        internal IEnumerable<ACLObject> GetProjectDefaultAcls()
        {
            // Only shares whose access was changed produce an ACL; a null AccessRight is stored as
            // 0.
            foreach (var share in DefaultSharingPermissions.DefaultShares.Where(s => s.IsAccessChanged))
            {
                var acl = share.ShareItem.Acl;
                acl.AccessRights = (int) (share.ShareItem.AccessRight ?? 0);
                yield return acl;
            }
        }

        private string GetProjectFileName()
        {
            var kind = GetProjectKind();
            var extension = DXP.GlobalVars.Client.GetDefaultExtensionForDocumentKind(kind);
            var currentExtension = Path.GetExtension(Name);

            // Example: if the kind's extension is PrjPcb, Name Board.prjpcb is returned unchanged,
            // while Board becomes Board.PrjPcb.
            if (string.Equals("." + extension, currentExtension, StringComparison.OrdinalIgnoreCase))
            {
                return Name; //Name is already like File.PrjPCB
            }

            return Name + "." + extension;
        }

        [ItemCanBeNull]
        protected virtual string GetStorageKind()
        {
            // Base returns an empty string; subclasses supply their storage kind.
            return string.Empty;
        }

        protected virtual bool IsRepositoryValidationRequired()
        {
            return CanValidateRepository;
        }

        /// <summary>
        ///     For the dialog to change the local storage. The dialog is displayed in the context of the view model.
        /// </summary>
        private void SelectLocalStorage()
        {
            // An empty location falls back to the service's default path, created on disk if
            // missing, so the dialog opens on an existing folder.
            var localStorage = string.IsNullOrEmpty(LocalStorage) ? GetDefaultProjectLocation(true) : LocalStorage;
            // The dialog writes the chosen path back through ref; assigning LocalStorage then
            // validates it and regenerates the name.
            var result = ProjectService.RunSelectDirectoryDialog("Browse for project location", ref localStorage);
            if (result)
            {
                LocalStorage = localStorage;
            }
        }

        #region ValidatableViewModelBase

        protected override string ValidateProperty(string propertyName)
        {
            // Returns an error message for the property, or null when it is valid.
            switch (propertyName)
            {
                case nameof(Name):
                    return ValidateProjectName();
                case nameof(LocalStorage):
                    return ValidateLocalStorage();
                default:
                    return base.ValidateProperty(propertyName);
            }
        }

        private string ValidateLocalStorage()
        {
            const string nullMessage = "Please, select project location on the local computer.";
            const string invalidMessage = "Invalid project location, please enter valid name for project location.";
            const string multipleRepoMessage = "You cannot create a project inside of an existing repository. Please choose a new location for this project.";

            // Checks run in order (empty, invalid path characters, forbidden segment, existing
            // repository) and the first failure's message is returned.
            if (string.IsNullOrEmpty(LocalStorage))
            {
                return nullMessage;
            }
            var c = Path.GetInvalidPathChars();
            if (LocalStorage.IndexOfAny(c) >= 0)
            {
                return invalidMessage;
            }

            string message;
            if (PathContainsForbiddenName(LocalStorage, out message))
            {
                return message;
            }

            // A location is accepted only when VCSUtils finds zero repositories for it.
            if (IsRepositoryValidationRequired() && !ValidateProjectRepository(LocalStorage))
            {
                return multipleRepoMessage;
            }

            return null;
        }

        private bool ValidateProjectRepository(string folderPath)
        {
            return VCS.VCSUtils.GetRepositoryCount(folderPath) == 0;
        }

        protected virtual string ValidateProjectName()
        {
            const string nullMessage = "Please, enter project name.";
            const string existenceMessage = "Project with the name '{0}' already exists in the local storage '{1}'. Please enter another project name.";

            // Checks run in order: empty, invalid characters, forbidden name, then an existing
            // folder with the same name.
            if (string.IsNullOrEmpty(Name))
            {
                return nullMessage;
            }

            string message;
            if (!TryValidateProjectNameCharacters(out message))
            {
                return message;
            }

            if (ProjectService.IsForbiddenName(Name, out message))
            {
                return message;
            }

            // Any exception from combining or probing the path is shown as the validation message
            // instead of propagating.
            if (!string.IsNullOrEmpty(LocalStorage))
            {
                try
                {
                    if (Directory.Exists(Path.Combine(LocalStorage, Name)))
                    {
                        return string.Format(existenceMessage, Name, LocalStorage);
                    }
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            return null;
        }

        protected virtual bool TryValidateProjectNameCharacters([CanBeNull] out string error)
        {
            error = null;

            // Name is non-null here only because ValidateProjectName rejects empty names before
            // calling; overriding callers must keep that order.
            if (Name.IndexOfAny(invalidProjectNameChars) >= 0)
            {
                error = "Project name can't contain any of the following characters: \\ / ? * : | \" < >";
                return false;
            }
            return true;
        }

        #endregion ValidatableViewModelBase

        #region Backing fields

        private void UpdateProjectName(string projectName, bool manual)
        {
            // Example: "Name . " trims to "Name .", loses its trailing dot to "Name ", then trims
            // to "Name"; null is passed through unchanged.
            if (projectName != null)
                projectName = projectName.Trim().TrimEnd('.').TrimEnd();

            Model.UpdateName(projectName, manual);
            RaisePropertyChanged(nameof(Name));
            // Only user edits request validation, so a generated default does not show an error
            // straight away.
            if (manual)
                RaiseValidateProperty(nameof(Name));
        }

        private void UpdateLocalStorage(string location, bool manual)
        {
            Model.UpdateLocalStorage(location, manual);
            RaisePropertyChanged(nameof(LocalStorage));
            RaiseValidateProperty(nameof(LocalStorage));
        }

        private string GetDefaultProjectLocation(bool createIfNotExists)
        {
            var defaultLocation = ProjectService.GetDefaultProjectPath();
            // The folder is created only when asked, as SelectLocalStorage does before opening the
            // dialog.
            if (!Directory.Exists(defaultLocation) && createIfNotExists)
                Directory.CreateDirectory(defaultLocation);

            return defaultLocation;
        }

        #endregion Backing fields

        #region Path helpers, forbidden names

        protected bool PathContainsForbiddenName(string path, [CanBeNull] out string message)
        {
            message = null;
            if (string.IsNullOrEmpty(path))
                return false;

            // Each segment, including a drive part such as C: and empty segments from doubled
            // separators, is checked, and the first forbidden one's message is returned.
            var pathParts = path.Split(Path.DirectorySeparatorChar);
            foreach (var item in pathParts)
            {
                if (ProjectService.IsForbiddenName(item, out message))
                    return true;
            }
            return false;
        }

        #endregion Path helpers, forbidden names
    }
}
