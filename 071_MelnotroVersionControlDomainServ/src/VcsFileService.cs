/*
 * Builds the file lists shown for a folder and handles deleting, renaming and opening files, plus
 * checking a project's repository, through the host workspace, the document client and the
 * version-control services. GetFiles merges a non-recursive disk listing with entries from the
 * background status cache. It drops names that match the ownership pattern and, for Git projects,
 * the ignored files, then turns each path into a FileModel. The changed, outdated and deleted
 * variants filter that list by a status set fetched per file from the background service.
 * DeleteFiles confirms, filters, closes and unlinks each document, deletes it through the VCS
 * project or the file system, and then invalidates its cached status.
 */
using Melnotro.VersionControl.Contracts.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using RT_ClientServerInterface;
using Melnotro.VersionControl.Contracts.Interfaces.Background;
using Melnotro.VersionControl.Contracts.Models.Cache;
using VcsFileNames = Melnotro.VersionControl.Contracts.Models.VcsFileNames;
using FileModel = Melnotro.VersionControl.Contracts.Models.FileModel;
using Melnotro.VersionControl.Contracts.Models.Dialogs;
using RT_VCSFileNames;
using RT_VcsInterfaces;
using System.IO;
using DXP;
using Melnotro.Dxp.Classes;
using System.Web;
using Melnotro.Controls.Wpf.FileDialogs;
using Melnotro.VersionControl.Contracts.Models.Helpers;
using Melnotro.VersionControl.DomainServices.Properties;

namespace Melnotro.VersionControl.DomainServices
{
    public class VcsFileService : IVcsFileService
    {
        /// <summary>
        /// FilterNotHidden leaves files with this extension out of every displayed list, comparing
        /// the extension case-insensitively.
        /// </summary>
        private const string SourceSafeExtension = ".scc";
        /// <summary>
        /// OpenObject sends this command, with the file's full path put into the {0} slot of the
        /// format below.
        /// </summary>
        private const string OpenObjectCommand = "WorkspaceManager:OpenObject";
        private const string OpenObjectCommandParameterFormat = "FileName={0}";
        /// <summary>
        /// MoveProjectToNewFolder posts this command with a ProjectFullPath parameter and a
        /// TargetFolder parameter.
        /// </summary>
        private const string MoveProjectFromRepositoryCommand = "WorkspaceManager:MoveProjectToNewFolder";
        private const string ParamNameTargetFolder = "TargetFolder";

        private readonly IClient client;
        private readonly IVcsProjectService vcsProjectService;
        private readonly IFileSystemService fileSystemService;
        private readonly IVcsBackgroundService backgroundService;
        private readonly IDXPWorkSpace workSpace;
        private readonly IUIService uiService;
        private readonly IVcsFileNamesFactory fileNamesFactory;
        private readonly IIconFileImageExtractorService fileIconService;

        /// <summary>
        /// A file counts as changed when its status set shares any value with this array.
        /// </summary>
        private static readonly TVCSStatus[] ModifiedStatuses =
        {
            TVCSStatus.vcsStatusModified,
            TVCSStatus.vcsStatusDeleted,
            TVCSStatus.vcsStatusAdded
        };

        /// <summary>
        /// A file counts as outdated when its status set shares any value with this array.
        /// </summary>
        private static readonly TVCSStatus[] OutdatedStatuses =
        {
            TVCSStatus.vcsStatusUpdate,
            TVCSStatus.vcsStatusOutOfDate,
            TVCSStatus.vcsStatusDiffer
        };

        /// <summary>
        /// Tested against the file name only, not the full path. "~$board_loc" matches and is
        /// hidden, while "~$_loc" does not, because at least one character must sit between "~$"
        /// and "_loc".
        /// </summary>
        private readonly Regex ownershipFilePattern = new Regex(@"^~\$.+_loc$");

        public VcsFileService(IClient client, IVcsProjectService vcsProjectService, IIconFileImageExtractorService fileIconService,
            IFileSystemService fileSystemService, IVcsBackgroundService backgroundService, IDXPWorkSpace workSpace, IUIService uiService, IVcsFileNamesFactory fileNamesFactory)
        {
            this.client = client;
            this.vcsProjectService = vcsProjectService;
            this.fileIconService = fileIconService;
            this.fileSystemService = fileSystemService;
            this.backgroundService = backgroundService;
            this.workSpace = workSpace;
            this.uiService = uiService;
            this.fileNamesFactory = fileNamesFactory;
        }
                
        /// <summary>
        /// Returns an empty list for a missing folder. Otherwise it filters the display list by the
        /// ownership pattern, then by the ignored set, and builds one model per surviving path.
        /// </summary>
        public ICollection<FileModel> GetFiles(string folderPath, bool hideProjectFilesNotInProject, string projectPath)
        {
            if (!fileSystemService.IsDirectoryExists(folderPath))
            {
                return new List<FileModel>();
            }

            // When this is false, either the folder is not in a Git project or no ignored list
            // came back, and no ignored-file filter is applied.
            bool ignoredFilesAvailable = TryGetIgnoredFiles(folderPath, out var ignoredFiles);

            var filesPath = GetFilesToDisplay(folderPath, hideProjectFilesNotInProject, projectPath)
                .Where(filePath => !ownershipFilePattern.IsMatch(Path.GetFileName(filePath)));

            if (ignoredFilesAvailable)
            {
                // The set ignores case, but a path is only excluded when it otherwise matches the
                // text returned by the Git project exactly.
                filesPath = filesPath.Where(filePath => !ignoredFiles.Contains(filePath));
            }

            // Each path costs one CreateFileModel call, which queries the client, the project
            // service, the icon service and the file system.
            return filesPath.Select(fileInfo => CreateFileModel(fileInfo, projectPath)).ToList();
        }

        /// <summary>
        /// Fills a case-insensitive set from the Git project's ignored list, so entries that differ
        /// only in case collapse into one. Returns true only when that list was obtained.
        /// </summary>
        private bool TryGetIgnoredFiles(string folderPath, out HashSet<string> ignoredFiles)
        {
            ignoredFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            if (!(vcsProjectService.GetVcsProjectFromPath(folderPath) is IGitVcsProject gitProject))
            {
                return false;
            }

            IVcsFileNames ignoredFileName = gitProject.GetIgnoredFiles();
            if (ignoredFileName == null)
            {
                return false;
            }

            for (int i = 0; i < ignoredFileName.GetCount(); i++)
            {
                var ignoredFilePath = ignoredFileName.GetItems(i);
                if (!ignoredFiles.Contains(ignoredFilePath))
                {
                    ignoredFiles.Add(ignoredFilePath);
                }
            }
            return true;
        }

        /// <summary>
        /// The status lookup uses the current VCS project rather than one resolved from folderPath.
        /// A file whose status set is empty also counts as changed.
        /// </summary>
        public ICollection<FileModel> GetChangedFiles(string folderPath, bool hideProjectFilesNotInProject, string projectPath)
        {
            var vcsProject = vcsProjectService.GetCurrentVcsProject();
            return GetFiles(folderPath, hideProjectFilesNotInProject, projectPath)
                .Where(f => IsChangedFileStatus(backgroundService.BackgroundGetStatus(vcsProject, f.FullName).GetValues()))
                .ToList();
        }

        /// <summary>
        /// Same pattern as GetChangedFiles, keeping only files whose status contains an outdated
        /// value.
        /// </summary>
        public ICollection<FileModel> GetOutdatedFiles(string folderPath, bool hideProjectFilesNotInProject, string projectPath)
        {
            var vcsProject = vcsProjectService.GetCurrentVcsProject();
            return GetFiles(folderPath, hideProjectFilesNotInProject, projectPath)
                .Where(f => IsOutdatedFileStatus(backgroundService.BackgroundGetStatus(vcsProject, f.FullName).GetValues()))
                .ToList();
        }

        /// <summary>
        /// Returns null, not an empty list, when no project path can be resolved. It lists the
        /// whole project folder with hideProjectFilesNotInProject off, so files outside the project
        /// are included.
        /// </summary>
        public ICollection<FileModel> GetDeletedFiles(IVcsProject vcsProject)
        {
            var projectFullPath = vcsProject?.GetProject()?.DM_ProjectFullPath();

            if (string.IsNullOrEmpty(projectFullPath))
            {
                return null;
            }

            return GetFiles(Path.GetDirectoryName(projectFullPath), false, projectFullPath)
                .Where(f => IsDeletedFileStatus(backgroundService.BackgroundGetStatus(vcsProject, f.FullName).GetValues()))
                .ToList();
        }

        /// <summary>
        /// IsModified falls back to false when no document is open for the path.
        /// </summary>
        public FileModel CreateFileModel(string filePath, string projectPath)
        {
            var fileName = Path.GetFileName(filePath);
            var document = client.GetDocumentByPath(filePath);
            var fileModel = new FileModel
            {
                File = fileName,
                Kind = client.GetDocumentCaptionFromDocumentPath(filePath),
                FullName = filePath,
                IsHidden = fileSystemService.IsHiddenPath(filePath),
                IsDocumentInProject = vcsProjectService.IsDocumentInProject(projectPath, filePath),                
                StatusString = vcsProjectService.GetFileStatusStringInCurrentProject(filePath),                
                Status = vcsProjectService.GetFileStatusForFileInCurrentProject(filePath),
                Icon = fileIconService.GetImageFromFileName(fileName, true),
                IsModified = document?.GetModified() ?? false,
                IsFocusedDocument = IsFocusedDocument(filePath)
            };

            // File-system properties are set only for files that exist, so a path known only from
            // the status cache keeps the model's defaults.
            if (fileSystemService.IsFileExists(filePath))
            {
                fileSystemService.SetFileProperties(fileModel);
            }

            return fileModel;
        }        

        /// <summary>
        /// Returns false when nothing is focused. Otherwise it compares the paths through
        /// FileHelpers.IsSameFile rather than plain string equality.
        /// </summary>
        private bool IsFocusedDocument(string filePath)
        {
            var doc = workSpace.DM_FocusedDocument();
            return doc != null && FileHelpers.IsSameFile(doc.DM_FullPath(), filePath);
        }

        /// <summary>
        /// Returns the names handed to deletion, or an empty list when the user declines or no file
        /// passes the filter. With exactly one input name, the prompt quotes that name.
        /// </summary>
        public IVcsFileNames DeleteFiles(IVcsFileNames fileNames)
        {
            IVcsFileNames result = new VcsFileNames();

            var project = vcsProjectService.GetCurrentVcsProject();

            var confirmationMessage = fileNames.GetCount() == 1
                ? Resource.DeleteCommand_SingleFileConfirmation + " '" + fileNames.GetItems(0) + "' ?"
                : Resource.DeleteCommand_MultipleFileConfirmation;

            if (!uiService.GetUserConfirmation(confirmationMessage))
            {
                return result;
            }

            // Runs on the whole input list, before the read-only filter.
            DXP.Utils.FileOwnershipRemoveFilesOwnedByOther(fileNamesFactory.ConvertToStringList(fileNames),vcsProjectService.GetWarningLevelSave());

            // Only paths that belong to no workspace project survive this filter.
            var files = FilterVcsFileNamesForDeletion(fileNames);

            int itemsCount = files.GetCount();

            if (itemsCount > 0)
            {
                var vcsFileNames = new VcsFileNames();
                var plainFileNames = new List<string>();

                for (int i = 0; i < itemsCount; i++)
                {
                    var fileName = files.GetItems(i);

                    // A file whose owning project has a VCS project goes to the VCS batch; any
                    // other file is deleted straight from disk.
                    if (DXP.Utils.GetProjectOfDocument(fileName, false)?.DM_GetVCSProject() is IVcsProject)
                    {
                        vcsFileNames.Add(fileName);
                    }
                    else
                    {
                        plainFileNames.Add(fileName);
                    }

                    // Every file is closed and removed from the projects before any deletion
                    // happens.
                    CloseDocument(fileName);
                    RemoveDocumentFromProject(fileName);
                }

                // With no current project the VCS batch is not deleted, yet those names are still
                // added to the result.
                if (project != null && vcsFileNames.GetCount() > 0)
                {
                    project.Delete(vcsFileNames);
                }
                foreach (var fileName in plainFileNames)
                {
                    fileSystemService.DeleteFile(fileName);
                }
                // Cached status is invalidated for every filtered file, in both groups.
                backgroundService.InvalidateSilently(files);

                result.AddStrings(vcsFileNames);
                result.AddStrings(fileNamesFactory.CreateFromFileNames(plainFileNames));
            }

            return result;
        }

        /// <summary>
        /// Shows an error and returns false for an empty path, or for a bare name such as
        /// "Board.PrjPcb" whose directory part is empty. Only internal repositories get the
        /// conflict check; any other type returns true.
        /// </summary>
        public bool ValidateProjectRepository(IVcsProject vcsProject, string projectPath, bool saveToServer)
        {
            if (string.IsNullOrEmpty(projectPath))
            {
                uiService.ShowError("Project path is not specified", "Error");
                return false;
            }
            if (string.IsNullOrEmpty(Path.GetDirectoryName(projectPath)))
            {
                uiService.ShowError("Project folder is not specified", "Error");
                return false;
            }
            if (vcsProject?.DesignVault()?.GetRepositoryType() == TRepositoryType.trtInternal)
            {
                return ValidateProjectInternalRepositoryConflict(projectPath);
            }
            return true;
        }

        /// <summary>
        /// Any dialog result other than tdrButton2 ends the loop and returns true. On tdrButton2 a
        /// folder chooser opens: cancelling returns false, and a folder with no repository triggers
        /// the move and returns false. Otherwise the chosen folder becomes the chooser's start
        /// folder and the dialog repeats.
        /// </summary>
        private bool ValidateProjectInternalRepositoryConflict(string projectFullPath)
        {
            var projectFolder = Path.GetFullPath(Path.GetDirectoryName(projectFullPath));
            // A folder with zero or one repository counts as conflict-free.
            if (VCS.VCSUtils.GetRepositoryCount(projectFolder) <= 1)
            {
                return true;
            }

            while (true)
            {
                // This flag is reset on every pass and never read afterwards.
                bool dontShowCheck = false;
                var res = DXP.Utils.RunTaskDialogEx(Resource.DialogCaption_ServerModuleName, Resource.ProjectInAnotherRepository, string.Empty,
                    new List<string> { Resource.ChooseNewFolder, Resource.IgnoreAndContinue }, 
                    TaskDialogIcon.tdsWarning, ref dontShowCheck);
                if (res != TaskDialogResult.tdrButton2)
                {
                    break;
                }
                if (!FolderChooserDialog.Show(null, projectFolder, out var newFolder))
                {
                    return false;
                }
                if (VCS.VCSUtils.GetRepositoryCount(newFolder) == 0)
                {
                    MoveProjectToNewFolder(projectFullPath, newFolder);
                    // Returns false after posting the move, so the caller does not go on with the
                    // original path.
                    return false;
                }
                projectFolder = newFolder;
            }
            return true;
        }

        private void MoveProjectToNewFolder(string projectPath, string targetFolder)
        {
            var paramList = new ParameterList();
            paramList.AddParameter("ProjectFullPath", projectPath);
            paramList.AddParameter(ParamNameTargetFolder, targetFolder);
            string parameterString = paramList.ToString();
            // The parameter string is passed by reference, as the router call requires.
            DXP.Utils.MessageRouterPostCommandToModule(MoveProjectFromRepositoryCommand, ref parameterString, null);
        }

        /// <summary>
        /// Examples: [] returns true, [vcsStatusChecked] returns true, and [vcsStatusUpdate] alone
        /// returns false.
        /// </summary>
        private bool IsChangedFileStatus(TVCSStatus[] statuses)
        {
            return !statuses.Any()
                || statuses.Intersect(ModifiedStatuses).Any()
                || statuses.Contains(TVCSStatus.vcsStatusChecked);
        }

        private bool IsOutdatedFileStatus(TVCSStatus[] statuses)
        {
            return statuses.Intersect(OutdatedStatuses).Any();
        }

        /// <summary>
        /// Only an explicit vcsStatusDeleted counts, so a file with an empty status set is not
        /// reported as deleted.
        /// </summary>
        private bool IsDeletedFileStatus(TVCSStatus[] statuses)
        {
            return statuses.Contains(TVCSStatus.vcsStatusDeleted);
        }

        /// <summary>
        /// Removes the path from every project except the free-documents project and refreshes each
        /// one's workspace view.
        /// </summary>
        private void RemoveDocumentFromProject(string documentPath)
        {
            var count = workSpace.DM_ProjectCount();

            for (int i = 0; i < count; i++)
            {
                var project = workSpace.DM_Projects(i);
                if (project != workSpace.DM_FreeDocumentsProject())
                {
                    project.DM_RemoveSourceDocument(documentPath);
                    project.DM_RefreshInWorkspaceForm();
                }
            }
        }

        /// <summary>
        /// The last answer persists across files. YesToAll stops further prompts. After a No, later
        /// files are skipped, writable ones too, until another read-only file prompts again. It
        /// starts at Yes, so writable files before any prompt pass.
        /// </summary>
        private IVcsFileNames FilterVcsFileNamesForDeletion(IVcsFileNames fileNames)
        {
            var firstReadonlyFile = true;
            var yesNoToAllResult = MultipleChoiceResult.Yes;

            IVcsFileNames vcsFileNames = new VcsFileNames();

            int count = fileNames.GetCount();

            for (int i = 0; i < count; i++)
            {
                var filePath = fileNames.GetItems(i);

                // Paths that belong to any workspace project are dropped here without a prompt.
                if (workSpace.DM_GetProjectFromPath(filePath) == null)
                {
                    if (fileSystemService.IsFileExists(filePath) && fileSystemService.IsReadOnly(filePath))
                    {
                        if (firstReadonlyFile)
                        {
                            yesNoToAllResult = uiService.GetYesAllNoChoiceResult(string.Format(Resource.DeleteReadOnlyFile, filePath));
                            firstReadonlyFile = yesNoToAllResult != MultipleChoiceResult.YesToAll;
                        }

                        if (yesNoToAllResult != MultipleChoiceResult.No)
                        {
                            var attributes = fileSystemService.GetAttributes(filePath);
                            // Clears only the ReadOnly bit and keeps every other attribute.
                            fileSystemService.SetFileAttributes(filePath, attributes & (~FileAttributes.ReadOnly));
                        }
                    }

                    if (yesNoToAllResult != MultipleChoiceResult.Yes && yesNoToAllResult != MultipleChoiceResult.YesToAll)
                    {
                        continue;
                    }

                    vcsFileNames.Add(filePath);
                }
            }

            return vcsFileNames;
        }

        private void CloseDocument(string documentPath)
        {
            // The modified flag is cleared before the document is closed.
            var serverDocument = client.GetDocumentByPath(documentPath);
            if (serverDocument != null)
            {
                serverDocument.SetModified(false);
                client.CloseDocument(serverDocument);
            }
        }
        
        /// <summary>
        /// Path.GetExtension returns an empty string for a name with no extension, and that name
        /// passes. Directories, hidden paths and the extension above are excluded.
        /// </summary>
        private bool FilterNotHidden(string file)
        {
            var fileExtension = Path.GetExtension(file);
            if (fileExtension == null)
            {
                return false;
            }

            return !fileExtension.Equals(SourceSafeExtension, StringComparison.InvariantCultureIgnoreCase) &&
                   !fileSystemService.IsHiddenPath(file) && !fileSystemService.IsDirectory(file);
        }

        private IEnumerable<string> GetFilesToDisplay(string folderPath, bool hideProjectFilesNotInProject, string projectPath)
        {
            if (!fileSystemService.IsDirectoryExists(folderPath))
            {
                return new List<string>();
            }

            // A file listed on disk is added before any cache entry, and with
            // hideProjectFilesNotInProject set it must belong to the project.
            var result = new List<string>(fileSystemService.GetFiles(folderPath, false)
                .Where(FilterNotHidden)
                .Where(file => !hideProjectFilesNotInProject || vcsProjectService.IsDocumentInProject(projectPath, file)));

            var cachedFiles = backgroundService.GetCachedFilesInFolder(folderPath, false);
            foreach (VcsProjectMetadata item in cachedFiles)
            {
                // Cache keys are URIs and are turned into local paths here, to be compared with
                // the disk listing.
                string file = new Uri(item.Key).LocalPath;
                var statuses = item.StatusSet.GetValues();
                // A cached file outside the project is skipped only when hiding is on and it lacks
                // vcsStatusDeleted, so deleted files always stay in the list.
                if (hideProjectFilesNotInProject &&
                    !statuses.Contains(TVCSStatus.vcsStatusDeleted) &&
                    !vcsProjectService.IsDocumentInProject(projectPath, file))
                {
                    continue;
                }

                // A case-insensitive linear scan, so a file already taken from disk is not added a
                // second time.
                if (!result.Contains(file, StringComparer.InvariantCultureIgnoreCase))
                {
                    // A cache entry that is neither on disk nor marked vcsStatusFile is
                    // invalidated instead of shown.
                    if (File.Exists(file) || statuses.Contains(TVCSStatus.vcsStatusFile))
                    {
                        result.Add(file);
                    }
                    else
                    {
                        backgroundService.InvalidateItem(file);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Renaming is done entirely by the project service's MoveFile.
        /// </summary>
        public void RenameFile(string oldValue, string newValue)
        {
            vcsProjectService.MoveFile(oldValue, newValue);
        }

        public void OpenObject(FileModel fileModel)
        {
            // A null model or a blank path is ignored; otherwise the command is sent, not posted.
            if (string.IsNullOrWhiteSpace(fileModel?.FullName))
            {
                return;
            }

            DXP.Utils.MessageRouterSendCommandToModule(OpenObjectCommand, string.Format(OpenObjectCommandParameterFormat, fileModel.FullName), null);
        }
    }
}
