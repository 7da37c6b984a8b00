/*
 * Groups project operations: feature-support checks, templates and defaults, default and current
 * paths, design URLs, server-folder and directory pickers, name checks, packing and previews, and
 * conversion of local projects to managed or VCS projects.
 */
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IProjectService
    {
        bool IsSupportMultiBoardProject();

        bool IsSupportHarnessProject();

        bool IsSupportMelnotro365();

        bool IsWorkspaceAccountLicenseAvailable();

        bool IsWorkspaceLoaded();

        bool IsManagedProjectCreationTakenOver();

        ProjectTemplate[] GetProjectTemplates(RT_Workspace.TTemplateSource templateSource);

        ProjectTemplate CreateDefault(ProjectType type);

        string GetDefaultProjectPath();

        string GetProjectPath();

        string GetDesignUrl(string managedProjectGuid, bool isSharedWithMe);

        bool IsNewProjectSearchSupported();

        string GetDefaultPathForManagedProject();

        /// <summary>
        /// Returns whether a folder was chosen, handing back the folder and its subfolder count
        /// through out parameters.
        /// </summary>
        bool BrowseServerFolder(string focusFolder, out string choosedFolder, out int subFolderCount);

        bool CheckProjectLifecycleDefinition();

        bool CheckProjectRevisionScheme();

        /// <summary>
        /// The directory is passed by ref, so the caller's value goes in and may be replaced by the
        /// result.
        /// </summary>
        bool RunSelectDirectoryDialog(string argCaption, ref string argDirectory);

        /// <summary>
        /// Both forbidden checks return a bool with a message through the out parameter.
        /// </summary>
        bool IsForbiddenName(string name, out string message);

        bool IsForbiddenManagedProjectPath(string name, out string message);

        bool SimpleSyncSupport { get; }


        string PackProject(string projectPath);

        string GenerateProjectPreview(string projectPath);

        void ConvertToManagedProjectSilent(string projectFullPath, string projectName, string repositoryName, string projectRepositoryPath, string vaultFolder, string description, bool useSimpleSync);

        bool IsSimpleSyncEnabledProject(string projectPath);

        bool ConvertToVcsProject(string projectPath, string repositoryPath, string repositoryGuid);

        /// <summary>
        /// Try pattern: the bool tells whether the three out values, repository name, root path and
        /// relative project path, were produced.
        /// </summary>
        bool TryGetSeparateVcsProjectPath(string projectPath, out string repositoryName, out string repositoryRootPath, out string projectRelativePath);
    }
}
