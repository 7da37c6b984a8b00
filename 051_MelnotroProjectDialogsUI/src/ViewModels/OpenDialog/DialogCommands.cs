/*
 * Carries out the open dialog's project actions: opening owned, shared or local projects, opening
 * a managed project into a folder the user picks, and cloning. Each opening path assigns
 * dialogService.Result and only then calls Close. Managed projects first pass a download-rights
 * check. Shared projects may need their repository parameters loaded on a worker thread, and need
 * a design vault registered when none exists for their repository GUID. Working copy folders come
 * from a stored per-project path, or else from the version control provider's default joined with
 * the project name.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.WindowsAPICodePack.Dialogs;

using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.Interfaces.Mappers;
using Melnotro.ProjectDialogs.UI.Properties;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Helpers;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities;


namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog
{
    public class DialogCommands : IDialogCommands
    {
        private readonly IMainDialogService dialogService;
        private readonly IVersionControlProvider vcsProvider;
        private readonly IActiveConnectionProvider activeConnectionProvider;
        private readonly IDefaultsProvider defaultsProvider;
        private readonly IElectronicDesignDataProvider designDataProvider;
        private readonly IEdmsObjectsMapper edmsObjectsMapper;

        private readonly IRcsMenuManager rcsMenuManager;

        private readonly ITaskDialogProvider taskDialogProvider;
        private readonly IProjectsProvider projectsProvider;

        private readonly IProjectService projectService;
        /// <summary>
        /// Used only for shared projects, to fill in repository parameters when
        /// IsRepositoryParamsSet is false.
        /// </summary>
        private readonly SharedProjectViewModelFactory sharedProjectViewModelFactory;        

        public DialogCommands(
            IMainDialogService dialogService, 
            IVersionControlProvider vcsProvider, 
            IActiveConnectionProvider activeConnectionProvider,
            IDefaultsProvider defaultsProvider, 
            IElectronicDesignDataProvider designDataProvider, 
            IEdmsObjectsMapper edmsObjectsMapper,
            IRcsMenuManager rcsMenuManager, 
            ITaskDialogProvider taskDialogProvider, 
            IProjectsProvider projectsProvider,
            IProjectService projectService,
            SharedProjectViewModelFactory sharedProjectViewModelFactory)
        {
            this.dialogService = dialogService;
            this.vcsProvider = vcsProvider;
            this.activeConnectionProvider = activeConnectionProvider;

            this.defaultsProvider = defaultsProvider;
            this.designDataProvider = designDataProvider;
            this.edmsObjectsMapper = edmsObjectsMapper;
            
            this.rcsMenuManager = rcsMenuManager;
            this.taskDialogProvider = taskDialogProvider;
            this.projectsProvider = projectsProvider;

            this.projectService = projectService;
            this.sharedProjectViewModelFactory = sharedProjectViewModelFactory;
        }

        /// <summary>
        /// Because the method is async void, its caller regains control at the first await. The
        /// result is published and the dialog closed only after the background parameter load
        /// finishes.
        /// </summary>
        private async void DoOpenProject(SharedProjectViewModel project, string workingCopyDir = null)
        {
            if (!project.IsRepositoryParamsSet)
            {
                // Task.Run moves the parameter load off the calling thread; ProjectRepo is read
                // only after it completes.
                await Task.Run(() => sharedProjectViewModelFactory.InitSharedProjectRepositoryParams(project));
            }             
            var repositoryInfo = project.ProjectRepo;

            var vcsDesignVault = vcsProvider.GetDesignVault(project.RepositoryGuid);
            // When no vault is known for the repository GUID, one is created from the repository
            // info. Its address and default working copy are then set, and the provider's options
            // are saved.
            if (vcsDesignVault == null)
            {
                // Git is the fallback: only EDSHared maps to EDS and CommonCloud to Server; any
                // other RepoType keeps Git.
                RT_VcsInterfaces.TProviderType providerType = RT_VcsInterfaces.TProviderType.TProviderType_Git;
                var repoType = repositoryInfo.RepoType;
                switch (repoType)
                {
                    case Sdk.DxpAppServer.VcsServiceProxy.RepoType.EDSHared:
                        providerType = RT_VcsInterfaces.TProviderType.TProviderType_EDS;
                        break;
                    case Sdk.DxpAppServer.VcsServiceProxy.RepoType.CommonCloud:
                        providerType = RT_VcsInterfaces.TProviderType.TProviderType_Server;
                        break;
                }
            
                // IsExternal is an integer flag, and only the value 1 selects an external
                // repository; 0 or any other value gives an internal one.
                var repositoryType = repositoryInfo.IsExternal == 1 ? RT_VcsInterfaces.TRepositoryType.TRepositoryType_External : RT_VcsInterfaces.TRepositoryType.TRepositoryType_Internal;
                vcsDesignVault = vcsProvider.AddVCSRepository(repositoryInfo.HRID, // heuristic: name the new repo as project
                    string.Empty,                                  // no description
                    project.RepositoryGuid,
                    string.Empty,
                    providerType,
                    RT_VcsInterfaces.TCreateKind.TCreateKind_OpenProject,
                    repositoryType);
                vcsDesignVault.SetRepositoryAddress(repositoryInfo.Url);
                // The vault's default working copy is the project service's default project path,
                // not the per-project directory worked out for the result below.
                vcsDesignVault.SetDefaultWorkingCopy(projectService.GetDefaultProjectPath());
                vcsDesignVault.GetProvider().SaveOptions();
            }
            // With no workingCopyDir passed, GetWorkingCopyDir is asked without prompting. When
            // ServerProject is null, the mapper receives null for Parameters.
            dialogService.Result = new OpeningSharedProject
            {
                Guid = project.GetProjectID(),
                SubjectGuid = project.GetSubjectId(),
                Name = project.Name,
                RepositoryPath = project.RepositoryPath,
                Type = project.ProjectType,
                VcsDesignVault = vcsDesignVault,
                WorkingCopyDir = workingCopyDir ?? GetWorkingCopyDir(project, false, out _),
                WorkspaceGuid = project.GetTennantId(),
                Parameters = edmsObjectsMapper.ToEdms(project.ServerProject?.Parameters)
            };
            dialogService.Close();
        }

        /// <summary>
        /// For projects shared with the user, CanDownload alone decides. For other projects, rights
        /// are granted whenever the connection lacks advanced sharing support; otherwise
        /// CanDownload decides. Example: not shared, IsAdvancedSharingSupport false, CanDownload
        /// false gives true. On refusal a warning offers to view the project in a browser, and the
        /// method returns false whatever the user picks.
        /// </summary>
        private bool CheckDownloadRights(IManagedProject project)
        {
            var hasRights = project.IsSharedWithMe ? project.CanDownload : !activeConnectionProvider.IsAdvancedSharingSupport || project.CanDownload;
            if (!hasRights)
            {
                var taskDialogResult = taskDialogProvider.RunWarningTaskDialog(
                    "Unable to open the project",
                    "You do not have permissions to download this project.",
                    "It is therefore not possible to open for viewing in Melnotro Designer.",
                    new System.Collections.Generic.List<string> { "Open in Melnotro 365\nThe project will be opened for viewing in your default web browser" },
                    false
                    );

                if (taskDialogResult == TaskDialogResult.ButtonId2) //open in 365
                {
                    // The options are pipe-separated key=value pairs. Shared projects send
                    // IsShared=True, and owned projects send the active connection's VaultGuid
                    // instead.
                    string moduleExtraOptions;
                    if (project.IsSharedWithMe)
                    {
                        moduleExtraOptions = $"ManagedProjectGUID={project.Guid}|IsShared=True";
                    }
                    else
                    {
                        moduleExtraOptions = $"ManagedProjectGUID={project.Guid}|VaultGUID={activeConnectionProvider.VaultGuid}";
                    }
                    DXP.Utils.MessageRouterSendCommandToModule("WorkspaceManager:ShowInWebUI", moduleExtraOptions, null);
                }
            }
            return hasRights;
        }

        /// <summary>
        /// Both public overloads go through the IManagedProject dispatcher, so the rights check
        /// always precedes the type-specific open.
        /// </summary>
        public void OpenProject(IManagedProject project)
        {
            DoOpenProject(project);
        }

        public void OpenProject(IManagedProject project, string workingCopyDir)
        {
            DoOpenProject(project, workingCopyDir);
        }

        /// <summary>
        /// Dispatches on the runtime type. An IManagedProject that is neither ProjectViewModel nor
        /// SharedProjectViewModel passes the rights check, then nothing happens and the dialog
        /// stays open.
        /// </summary>
        private void DoOpenProject(IManagedProject project, string workingCopyDir = null)
        {
            if (!CheckDownloadRights(project))
            {
                return;
            }
            if (project is ProjectViewModel projectViewModel)
            {
                DoOpenProject(projectViewModel, workingCopyDir);
            }
            else if (project is SharedProjectViewModel sharedProjectViewModel)
            {
                DoOpenProject(sharedProjectViewModel, workingCopyDir);
            }
        }

        /// <summary>
        /// Parameters are fetched from projectsProvider by project GUID. Unlike the shared path,
        /// the vault is only looked up by repository GUID and never created here.
        /// </summary>
        private void DoOpenProject(ProjectViewModel project, string workingCopyDir = null)
        {
            var projectParameters = projectsProvider.GetProjectParameters(project.Guid);

            var vcsDesignVault = vcsProvider.GetDesignVault(project.RepositoryGuid);

            dialogService.Result = new OpeningManagedProject
            {
                Guid = project.Guid,
                Name = project.Name,
                RepositoryPath = project.RepositoryPath,
                Type = project.ProjectType,
                WorkingCopyDir = workingCopyDir ?? GetWorkingCopyDir(project, false, out _),
                VcsDesignVault = vcsDesignVault,
                Parameters = edmsObjectsMapper.ToEdms(projectParameters)
            };
            dialogService.Close();
        }

        /// <summary>
        /// Local projects skip the rights check and working copy logic; only the path is handed
        /// back.
        /// </summary>
        public void OpenProject(LocalProjectViewModel project)
        {
            dialogService.Result = new OpeningLocalProject
            {                
                Path = project.Path
            };
            dialogService.Close();
        }

        /// <summary>
        /// Gives the same kind of result as the LocalProjectViewModel overload, using the path
        /// exactly as given.
        /// </summary>
        public void OpenProject(string projectPath)
        {
            dialogService.Result = new OpeningLocalProject
            {
                Path = projectPath
            };
            dialogService.Close();
        }

        /// <summary>
        /// After the rights check and any pending shared-parameter load, asks GetWorkingCopyDir for
        /// a default with prompting on. For external repositories that answer is the target itself;
        /// otherwise a folder picker seeded with it supplies the target. An empty path at either
        /// stage ends the command without opening anything.
        /// </summary>
        public async void OpenProjectToCustomPath(IManagedProject project)
        {                        
            if (!CheckDownloadRights(project))
            {
                return;
            }

            if (project is SharedProjectViewModel sharedProject && !sharedProject.IsRepositoryParamsSet)
            {
                await Task.Run(() => sharedProjectViewModelFactory.InitSharedProjectRepositoryParams(sharedProject));
            }
            
            // With prompting on, stored per-project paths are skipped; isExternal is whatever the
            // version control provider reports.
            var path = GetWorkingCopyDir(project, true, out var isExternal);

            if (isExternal && string.IsNullOrEmpty(path))
            {
                return;
            }            
            string chosenPath;

            if (isExternal)
            {
                chosenPath = path;
            }
            else
            {
                chosenPath = ChooseFolder(project, path);
            }

            if (string.IsNullOrEmpty(chosenPath))
            {
                return;
            }

            // Only open existing folder till there are any files in it, otherwise checkout the project
            if (isExternal || 
                string.Equals(chosenPath, path, StringComparison.OrdinalIgnoreCase) ||
                !Directory.Exists(path) ||
                !Directory.EnumerateFileSystemEntries(path).Any())
            {
                // Reached when the repository is external, when the chosen folder equals the
                // default one ignoring case, or when the default folder is missing or empty. The
                // project opens straight into chosenPath.
                OpenProject(project, chosenPath);

            }
            else
            {
                // Otherwise the default folder already holds files. The user picks a second
                // checkout in chosenPath (ButtonId2) or the existing copy at path (ButtonId3); any
                // other answer opens nothing and leaves the dialog open.
                var result = taskDialogProvider.RunQuestionTaskDialog(Resources.OpenManagedProject,
                    "Project " + project.Name + " was already checked out. Are you sure you want to create a second copy?",
                    string.Empty,
                    new System.Collections.Generic.List<string>
                    {
                        "Create second copy" + "\\n" + "The files will be checked out to " + chosenPath,
                        "Open existing project" + "\\n" + "The files are located in " + path
                    },
                    null);
                switch (result)
                {
                    case TaskDialogResult.ButtonId2:
                        OpenProject(project, chosenPath);
                        break;
                    case TaskDialogResult.ButtonId3:
                        OpenProject(project, path);
                        break;
                }
            }
        }

        /// <summary>
        /// Requires an editor license. Only ProjectViewModel runs the clone dialog, and a cancelled
        /// clone returns without closing. Any other project type closes the dialog without
        /// assigning Result.
        /// </summary>
        public void CloneProject(IManagedProject project)
        {            
            if (!CheckUsingEditorLicense())
            {
                return;
            }
            if (project is ProjectViewModel projectViewModel)
            {
                if (!designDataProvider.RunCloneDialog(projectViewModel.Dto, out var outProject)) return;
                dialogService.Result = outProject;
            }
            dialogService.Close();
        }

        /// <summary>
        /// The dialog closes for every project type, even when no command was sent because the
        /// project is not a ProjectViewModel.
        /// </summary>
        public void ExternalCloneProject(MenuItem workflowMenuItem, IManagedProject project)
        {
            if (project is ProjectViewModel projectViewModel)
            {
                rcsMenuManager.SendRcsMenuItemCommand(workflowMenuItem, projectViewModel.ParamsForExternalClone);
            }
            dialogService.Close();
        }

        /// <summary>
        /// Works in two stages. Without prompting, a shared project uses its locally saved
        /// managed-project path and an owned project uses the per-user path from defaultsProvider.
        /// If that is empty, or when prompting, vcsProvider supplies a default, receiving the root
        /// folder path as selectedDir for shared projects and an empty string for owned ones. A
        /// non-external default gets the project name appended, e.g. C:\Work and Board give
        /// C:\Work\Board. isExternal stays false whenever a stored path is used.
        /// </summary>
        private string GetWorkingCopyDir(IManagedProject project, bool askUserForCustomPath, out bool isExternal)
        {
            isExternal = false;
            var result = string.Empty;
            var selectedDir = string.Empty;
            switch (project)
            {
                case SharedProjectViewModel _:
                    if (!askUserForCustomPath)
                    {
                        result = EDP.GlobalVars.WorkspaceHelper.LoadManagedProjectLocalPath(project.Guid);
                    }
                    selectedDir = defaultsProvider.GetRootFolderPath();
                    break;
                case ProjectViewModel _:
                    if (!askUserForCustomPath)
                    {
                        string userGuid = activeConnectionProvider.GetUserGuid();
                        result = defaultsProvider.GetProjectWorkingCopyDir(userGuid, project.Guid);
                    }
                    break;
            }
            if (string.IsNullOrEmpty(result))
            {
                result = vcsProvider.GetDefaultWorkingCopyDir(project, askUserForCustomPath, selectedDir, out isExternal);

                if (!string.IsNullOrEmpty(result) && !isExternal)
                {
                    result = Path.Combine(result, project.Name);
                }
            } 
            return result;
        }

        /// <summary>
        /// Proposes a subfolder named after the project inside the folder picked, with the name run
        /// through MultiReplace against the invalid file name characters and '_'. defaultsProvider
        /// may then adjust that path. Cancelling the picker returns null. A target already under
        /// version control triggers a warning, and the picker reopens unless the user continues.
        /// </summary>
        private string ChooseFolder(IManagedProject project, string workingCopyDir)
        {
            using (var dialog = new CommonOpenFileDialog { IsFolderPicker = true, InitialDirectory = workingCopyDir })
            {
                var fixedName = project.Name.MultiReplace(Path.GetInvalidFileNameChars(), '_');
                CommonFileDialogResult dialogResult;
                do
                {
                    dialogResult = dialog.ShowDialog();
                    if (dialogResult != CommonFileDialogResult.Ok)
                    {
                        return null;
                    }

                    var resultDir = defaultsProvider.CoerceProjectWorkingCopyDir(project, Path.Combine(dialog.FileName, fixedName));

                    // Only ButtonId3 accepts a folder that already contains a repository; any
                    // other answer loops back to the picker.
                    if (VCS.VCSUtils.GetRepositoryCount(resultDir) == 0 ||
                        taskDialogProvider.RunWarningTaskDialog(Resources.OpenManagedProject, Resources.FolderUnderVersionControlAlready, string.Empty, new System.Collections.Generic.List<string>() { Resources.ChooseNewFolder, Resources.IgnoreAndContinue }, true) ==
                        TaskDialogResult.ButtonId3)
                    {
                        return resultDir;
                    }
                } while (dialogResult == CommonFileDialogResult.Ok);
                return null;
            }
        }

        /// <summary>
        /// The module named WorkspaceManager is cast with as, so the license check receives null if
        /// it does not implement IServerSecurity.
        /// </summary>
        private bool CheckUsingEditorLicense()
        {
            return DXP.Utils.CheckUsingEditorLicense(DXP.GlobalVars.Client.GetServerModuleByName("WorkspaceManager") as RT_ClientServerInterface.IServerSecurity);
        }
    }
}
