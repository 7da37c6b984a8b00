/*
 * Builds a ProjectViewModel for the open dialog's main pane from a Project DTO. Create constructs
 * the view model and then Init fills it in: display fields come from the DTO, the repository name
 * comes from the version control provider, and the user's local working copy folder is checked,
 * which may move the last-modified date forward. Init also starts an async lookup of the server
 * folder and splits the non-system parameters into a flat list, a grouped view and files
 * parameters. SetCanUpdateRepositoryList passes its flag straight to the same version control
 * provider.
 */
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities.ProjectParameters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using Melnotro.Controls.Wpf;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities
{
    public class ProjectViewModelFactory
    {
        private readonly IProjectFoldersProvider _foldersProvider;
        private readonly IVersionControlProvider vcsProvider;
        private readonly IDefaultsProvider defaultsProvider;
        private readonly IActiveConnectionProvider activeConnectionProvider;
        private readonly IIconProvider _iconProvider;
        private readonly IWorkingCopyChecker _workingCopyChecker;
        private readonly IProjectsProvider _projectsProvider;
        private readonly ProjectParametersCategorizer _parametersCategorizer;
        private readonly ProjectParametersUiSettings _parametersUiSettings;
        private readonly FilesParametersFactory _filesParametersFactory;

        public ProjectViewModelFactory(
            IVersionControlProvider vcsProvider,
            IDefaultsProvider defaultsProvider,
            IActiveConnectionProvider activeConnectionProvider,
            IProjectFoldersProvider foldersProvider,
            IIconProvider iconProvider,
            IWorkingCopyChecker workingCopyChecker,
            IProjectsProvider projectsProvider,
            ProjectParametersCategorizer parametersCategorizer,
            ProjectParametersUiSettings parametersUiSettings,
            FilesParametersFactory filesParametersFactory
            )
        {
            this.vcsProvider = vcsProvider;
            this.defaultsProvider = defaultsProvider;
            this.activeConnectionProvider = activeConnectionProvider;
            _foldersProvider = foldersProvider;
            _iconProvider = iconProvider;
            _workingCopyChecker = workingCopyChecker;
            _projectsProvider = projectsProvider;
            _parametersCategorizer = parametersCategorizer;
            _parametersUiSettings = parametersUiSettings;
            _filesParametersFactory = filesParametersFactory;
        }

        public ProjectViewModel Create(Project projectDto)
        {
            var project = new ProjectViewModel(projectDto, _parametersUiSettings, _projectsProvider );
            Init(project, projectDto);
            return project;
        }

        public void SetCanUpdateRepositoryList(bool value )
        {
            if (vcsProvider != null)
            {
                vcsProvider.CanUpdateRepositoryList = value;
            }
        }

        private void Init(ProjectViewModel project, Project projectDto)
        {
            project.Type = projectDto.Type;
            project.Description = projectDto.DESCRIPTION;
            project.Author = GetAuthor(projectDto);
            project.LastModifiedBy = GetLastModifiedBy(projectDto);
            // The view model, already built from the DTO, is passed here as the IManagedProject.
            project.RepositoryName = GetRepositoryName(project);                        
            // Forward slashes become backslashes, so "a/b" becomes "a\b". A null or empty path
            // becomes an empty string.
            project.RepositoryPath = string.IsNullOrEmpty(projectDto.REPOSITORYPATH) ? string.Empty : projectDto.REPOSITORYPATH.Replace('/', '\\');
            // With RepositoryName "Vault" and path "a\b" this gives "Vault\a\b". An empty path
            // still leaves a trailing backslash, as in "Vault\".
            project.RepositoryFullPath = project.RepositoryName + "\\" + project.RepositoryPath;
            // The working copy directory is derived from both the current user's GUID and the
            // project GUID, so each user has their own directory per project.
            var workingCopyInfo = _workingCopyChecker.Check(defaultsProvider.GetProjectWorkingCopyDir(activeConnectionProvider.GetUserGuid(), projectDto.GUID));
            // LocalPath holds the directory when it has content. Otherwise it holds the checker's
            // error text, or an empty string when there is no error.
            project.LocalPath = workingCopyInfo.IsDirNotEmpty ? workingCopyInfo.Dir : string.IsNullOrEmpty(workingCopyInfo.Error) ? string.Empty : workingCopyInfo.Error;
            project.HasLocalCopy = workingCopyInfo.IsDirNotEmpty ? "Yes" : "No";
            if (workingCopyInfo.IsDirNotEmpty)
            {
                var lastModified = _workingCopyChecker.GetNewestFileDateTime(workingCopyInfo.Dir);            
                // The date only ever moves forward. A newer file in the local copy is credited to
                // the current user, replacing the server-side modifier.
                if (lastModified > project.LastModified)
                {
                    project.LastModified = lastModified;
                    project.LastModifiedBy = activeConnectionProvider.GetUserFullName();
                }
            }

            // This runs as fire-and-forget. Create returns before ServerFolder is assigned, and
            // the property is set whenever the folder lookup completes.
            AsyncTaskRunner.RunAsync(async () => project.ServerFolder = await GetServerFolderPath(projectDto ));
            // GetDtoUiParameters returns a deferred query, so it is called again on the next line
            // and the DTO parameters are filtered a second time for the categorizer.
            project.Parameters = GetParameters(GetDtoUiParameters(projectDto));
            var categorizedParameters = _parametersCategorizer.Categorize(GetDtoUiParameters(projectDto));
            // The "Project" group is kept out of the grouped view and goes to FilesParameters
            // instead.
            project.ParametersGroupedView = GetParametersGroupedView(categorizedParameters);
            project.FilesParameters = GetFilesParameters(categorizedParameters);
            
            project.ImageSrc = _iconProvider.GetImagePathByProjectName(projectDto.Type, activeConnectionProvider.GetServerGuid(),true);
        }
        
        /// <summary>
        /// Concatenating two null or empty names yields " ", which counts as whitespace, so the
        /// method falls back to CreatorUserName.
        /// </summary>
        private string GetAuthor(Project projectDto)
        {
            var author = projectDto.CreatorFirstName + " " + projectDto.CreatorLastName;
            if (string.IsNullOrWhiteSpace(author))
            {
                author = projectDto.CreatorUserName;
            }
            return author;
        }

        /// <summary>
        /// Works the same way as GetAuthor: a " " result from empty names falls back to
        /// ModifiedByUserName.
        /// </summary>
        private string GetLastModifiedBy(Project projectDto)
        {
            var modifiedBy = projectDto.ModifiedByFirstName + " " + projectDto.ModifiedByLastName;
            if (string.IsNullOrWhiteSpace(modifiedBy)) 
            {
                modifiedBy = projectDto.ModifiedByUserName;
            }
            return modifiedBy;
        }

        Task<string> GetServerFolderPath(Project projectDto)
        {
            // When the project has no FolderGuid, the project's own GUID is used as the folder id.
            var folderGuid = string.IsNullOrEmpty(projectDto.FolderGuid) ? projectDto.GUID : projectDto.FolderGuid;
            return _foldersProvider.GetFolderPathAsync(folderGuid);
        }

        /// <summary>
        /// Any exception from the provider is caught and its message becomes the repository name,
        /// so Init does not fail at this step.
        /// </summary>
        private string GetRepositoryName(IManagedProject projectDto)
        {
            try
            {
                return vcsProvider.GetDesignVaultName(projectDto);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Parameters whose source is SystemCalculated are excluded from every UI list.
        /// </summary>
        private IEnumerable<ManagedProjectParameter> GetDtoUiParameters(Project projectDto)
        {
            return projectDto.Parameters.Where(param => param.ParameterSource != ProjectParameterSource.SystemCalculated);
        }

        private List<ProjectParameterViewModel> GetParameters(IEnumerable<ManagedProjectParameter> parameterDtos)
        {
            return parameterDtos.Select(param => new ProjectParameterViewModel(param)).ToList();
        }

        private CollectionView GetParametersGroupedView(IEnumerable<GroupedParameterViewModel> categorizedParameters)
        {
            // Each call filters a fresh enumerable, so it gets its own default view. Items are
            // grouped by their Group property.
            var view = (CollectionView)CollectionViewSource.GetDefaultView(categorizedParameters.Where(param => param.Group != "Project"));
            view.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
            return view;
        }

        private List<FilesParameterViewModel> GetFilesParameters(IEnumerable<GroupedParameterViewModel> categorizedParameters)
        {
            // Only "Project"-group parameters reach the files factory, and ToList materializes its
            // result.
            var projectCategoryParameters = categorizedParameters.Where(param => param.Group == "Project");
            return _filesParametersFactory.FromProjectCategoryParameters(projectCategoryParameters).ToList();
        }
    }
}
