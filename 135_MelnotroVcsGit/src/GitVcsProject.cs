/*
 * Adapts a Git working copy to the host's version-control project contract. The base class calls
 * the *Impl overrides, and most of them pass this object's project folder, remote address or file
 * list on to gitService. Three calls set up that state: SetLocalProjImpl sets the project and
 * working-copy folder, SetAuxProjImpl sets the remote, and LoadFromFileImpl derives the folder,
 * remote and repository-relative path from a file. They must run before any operation that reads
 * those fields. Push, pull and the connection test first go through GuardAgainstSSH, which can
 * switch an SSH remote to HTTPS after asking the user. A concurrent cache of last local and remote
 * revisions per file is filled through ILastRevisionsCache and is the only source
 * GetLastRevisionImpl reads.
 */
using Melnotro.Vcs.Common.Classes;
using Melnotro.Vcs.Git.Contracts;
using Melnotro.Vcs.Git.Contracts.Interfaces;
using Melnotro.Vcs.Git.Contracts.Interfaces.Services;
using Melnotro.Vcs.Git.Contracts.Models;
using Melnotro.Vcs.Git.Extensions;
using Melnotro.Vcs.Git.Properties;
using Melnotro.Vcs.Git.Services;
using DXP;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Melnotro.Vcs.Git
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class GitVcsProject : AbstractVcsProject, IGitVcsProject, IVcsProject, IVcsShareProject, ILastRevisionsCache
    {
        /// <summary>
        /// Commands that SupportsCommandImpl reports as supported; the answer is the same for every
        /// file name.
        /// </summary>
        private static readonly TVcsCommand[] supportedCommands;

        private readonly IGitPreferences gitPreferences;
        private readonly IGitService gitService;
        private readonly IFileSystemService fileSystemService;
        private readonly IGitVcsFileNamesFactory vcsFileNamesFactory;
        private readonly IUIFactory uiFactory;
        private readonly ICredentialsService credentialsService;
        /// <summary>
        /// The only concrete collaborator; GetUserIdentity asks it for the identity that matches
        /// the design vault's repository type.
        /// </summary>
        private readonly UserIdentityService userIdentityService;
        private string projectName;
        private IDXPProject dxpProject;
        /// <summary>
        /// SetLocalProjImpl sets both projectFolder and workingCopyPath, but LoadFromFileImpl sets
        /// only workingCopyPath. After loading from a file, Fetch can therefore target a folder
        /// that commit, pull and GetLocalProjImpl do not use.
        /// </summary>
        private string projectFolder;
        /// <summary>
        /// Set by SetAuxProjImpl, LoadFromFileImpl and checkout. A value starting with "git@" is
        /// what GuardAgainstSSH treats as SSH.
        /// </summary>
        private string remoteAddress;
        private string workingCopyPath;
        /// <summary>
        /// Appended to the remote by GetAuxProjImpl; an empty value or a lone backslash means the
        /// repository root.
        /// </summary>
        private string relativePathInRepository;
        /// <summary>
        /// The two GUIDs are held only in memory: SaveToFileImpl writes nothing and
        /// LoadFromFileImpl does not restore them.
        /// </summary>
        private string shareProjectGuid;
        private string shareServerGuid;

        /// <summary>
        /// Keys ignore case, so "A.SchDoc" and "a.schdoc" share one entry. The concurrent
        /// dictionary lets callers on different threads add, clear and read entries without extra
        /// locking, which fits IsThreadSafeImpl returning true.
        /// </summary>
        private readonly ConcurrentDictionary<string, LastRevisionsInfo> lastRevisionsCache = new ConcurrentDictionary<string, LastRevisionsInfo>(StringComparer.OrdinalIgnoreCase);


        /// <summary>
        /// Nothing in this class changes this flag, so GetConnectedImpl always reports connected.
        /// </summary>
        private bool connected = true;

        /// <summary>
        /// Only stores the services. The name, folders, remote and project stay null until the
        /// setters or LoadFromFileImpl run.
        /// </summary>
        public GitVcsProject(IGitPreferences gitPreferences, IGitService gitService,
            IFileSystemService fileSystemService, IGitVcsFileNamesFactory vcsFileNamesFactory,
            IUIFactory uiFactory,
            ICredentialsService credentialsService,
            UserIdentityService userIdentityService)
        {
            this.gitPreferences = gitPreferences;
            this.gitService = gitService;
            this.fileSystemService = fileSystemService;
            this.vcsFileNamesFactory = vcsFileNamesFactory;
            this.uiFactory = uiFactory;
            this.credentialsService = credentialsService;
            this.userIdentityService = userIdentityService;
        }

        //
        // IGitVcsProject implementation
        //

        [DispId(4790)]
        public new int GetAheadCount()
        {
            // Counts are for the active branch of the project folder. `new` hides the base member
            // of the same name, and the DispId exposes this method to COM callers through the
            // dispatch interface.
            return gitService.GetAheadCountOfActiveBranch(GetLocalProjImpl());
        }

        [DispId(4791)]
        public new int GetBehindCount()
        {
            return gitService.GetBehindCountOfActiveBranch(GetLocalProjImpl());
        }

        [DispId(4792)]
        public new int Push()
        {
            // When the remote is SSH and the user does not switch it to HTTPS, push stops here and
            // returns the error code of a failed operation result.
            if (!GuardAgainstSSH(TVcsCommand.tvcs_project_push))
                return new GitOperationResult("SSH is not supported").GetResultErrorCode();

            // Auth stays null unless no credentials are stored for this remote and the matching
            // design vault is not a shared one. In that case Status() runs before Auth is read, as
            // in the checkout path.
            AuthSettings auth = null;
            if (credentialsService.GetAuth(remoteAddress) is null &&
                DesignVault() is IGitDesignVault vault &&
                vault.GetCreateKindKind() != TCreateKind.eCreate_SharedDesignVault)
            {
                vault.Status();
                auth = vault.Auth;
            }

            // The identity depends on the design vault found for the remote; see GetUserIdentity.
            var userIdentity = GetUserIdentity();
            return gitService.Push(auth, remoteAddress, GetLocalProjImpl(), userIdentity, this).GetResultErrorCode();
        }

        // Returns true when the remote is not an SSH address or the user switched it to HTTPS.
        private bool GuardAgainstSSH(TVcsCommand command)
        {
            if (string.IsNullOrEmpty(remoteAddress) || !remoteAddress.StartsWith("git@", StringComparison.OrdinalIgnoreCase))
                return true;

            string title, instruction, trackCode;
            // Update and refresh share one set of dialog texts and tracking code. Commands other
            // than update, refresh and push get default texts and a code with the command's enum
            // name inserted by string.Format.
            switch (command)
            {
                case TVcsCommand.tvcs_project_update:
                case TVcsCommand.tvcs_project_refresh:
                    title = Resources.VCS_SSHToHttpsTitleRefresh;
                    instruction = Resources.VCS_SSHToHttpsInstructionRefresh;
                    trackCode = "VCS.Refresh.Failed.SSH.PromoteHttps";
                    break;
                case TVcsCommand.tvcs_project_push:
                    title = Resources.VCS_SSHToHttpsTitlePush;
                    instruction = Resources.VCS_SSHToHttpsInstructionPush;
                    trackCode = "VCS.Push.Failed.SSH.PromoteHttps";
                    break;
                default:
                    title = Resources.VCS_SSHToHttpsTitleDefault;
                    instruction = Resources.VCS_SSHToHttpsInstructionDefault;
                    trackCode = string.Format("VCS.{0}.Failed.SSH.PromoteHttps", command);
                    break;
            }

            // The first event records that the prompt was shown; the second adds ".UseHTTPS" or
            // ".Cancel" for the user's answer.
            EDP.Analytics.TrackServerScopeFeature("Project", trackCode);
            // Only the second custom button means "use HTTPS"; any other dialog result counts as
            // cancel.
            bool useHttps = Utils.RunTaskDialog(title, instruction,
                new List<string> { Resources.VCS_SSHToHttpsOption1, Resources.VCS_SSHToHttpsOption2 },
                TaskDialogIcon.Question, false) == TaskDialogResult.CustomButton_2;
            EDP.Analytics.TrackServerScopeFeature("Project", trackCode + "." + (useHttps ? "UseHTTPS" : "Cancel"));
            // Even after the user agrees, the guard fails if the switch returns no URL or the new
            // remote does not start with "https".
            return useHttps && RemoteSwitchSSHToHttpsImpl();
        }

#pragma warning disable CA1822
        [DispId(5493), EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetIgnoredFiles()
        {
            var fileNames = gitService.GetIgnoredFiles(GetLocalProjImpl());
            // The plain list from gitService is wrapped in the host's file-names object.
            return vcsFileNamesFactory.CreateFromFileNames(fileNames);
        }
#pragma warning restore CA1822

        [DispId(5684)]
        public new string GetSubjectGUID()
        {
            return shareProjectGuid;
        }

        [DispId(5685)]
        public new void SetSubjectGUID(string argValue)
        {
            shareProjectGuid = argValue;
        }

        [DispId(5681)]
        public new string GetServerGUID()
        {
            return shareServerGuid;
        }

        [DispId(5682)]
        public new void SetServerGUID(string argValue)
        {
            shareServerGuid = argValue;
        }

        #region GitVcsProject AbstractVcsProject members override methods
        protected override string AddImpl(IVcsFileNames fileNames, string comment, TVcsAddFlagSet flags)
        {
            // Add means staging the files. The comment and flags are not used, and the result
            // string is the operation's message.
            return gitService.Stage(fileNames).Message;
        }

        protected override void BringToDateImpl(string localFolderFullPath)
        {
        }

        protected override bool CanGetLocationInRepositoryImpl()
        {
            return true;
        }

        protected override int CheckInImpl(IVcsFileNames fileNames, string comment)
        {
            // Check-in is not offered; GetUseCommitImpl returns true, so commits go through
            // CommitImpl instead.
            return (int)TVcsResult.tvcs_res_E_NotImpl;
        }

        protected override int CheckInKeepImpl(IVcsFileNames fileNames, string comment)
        {
            return (int)TVcsResult.tvcs_res_E_NotImpl;
        }

        protected override string CheckoutProjectImpl(IVcsDesignVault designVault, string path, string localPath, string relPath)
        {
            // Precondition: designVault must implement IGitDesignVault, because gitDesignVault is
            // used below without a null check.
            var gitDesignVault = designVault as IGitDesignVault;
            if (designVault.GetCreateKindKind() != TCreateKind.eCreate_SharedDesignVault)
            {
                // Update auth and status on new vault
                var status = designVault.Status();
                // A non-empty status string is treated as the error and returned before any clone
                // starts.
                if (!string.IsNullOrEmpty(status))
                {
                    return status;
                }
            }
            else if (gitDesignVault.GetRepositoryType() == TRepositoryType.btRepository_HostedBitbucket)
            {
                gitDesignVault.Auth = new AuthSettings { Method = AuthMethod.Bitbucket };
            }

            // The vault address becomes this project's remote before cloning, so later push and
            // connection tests use it.
            SetAuxProjImpl(gitDesignVault.RepositoryAddress);

            var repositoryPath = GetFullRepositoryAddress(designVault, path, localPath, out var folderPath);
            // The clone uses the folder that GetFullRepositoryAddress derived, which may differ
            // from localPath for HostedEgis vaults.
            return gitService.Clone(gitDesignVault.Auth, repositoryPath, folderPath, this).Message;
        }

        protected override string CheckoutProjectSilentlyImpl()
        {
            // Clones the stored remote into the project folder with whatever credentials are saved
            // for that remote.
            return gitService.Clone(credentialsService.GetAuth(remoteAddress), remoteAddress, projectFolder, this).Message;
        }

        protected override void SwitchToImpl(IVcsProject targetVcsProject, string targetRepositoryPath, IStrings filesToMigrate)
        {
            var targetVcsDesignVault = DXP.IVcsProjectHelper.DesignVault(targetVcsProject);
            // The target address is resolved the same way as for a checkout, but with an empty
            // local path; the clone path output is not used.
            var targetRepositoryFullPath = GetFullRepositoryAddress(
                gitVault: targetVcsDesignVault,
                path: targetRepositoryPath,
                localPath: "",
                clonePath: out var tPath);

            gitService.SwitchVcsProjects(this, targetVcsProject, targetRepositoryFullPath, filesToMigrate);
        }

        protected override string GetWorkingCopyRootImpl()
        {
            // Reads the folder through the base GetLocalProj rather than the field directly.
            string localPath = GetLocalProj();
            return gitService.GetWorkingCopyRoot(localPath);
        }

        protected override void GetAllRepositoryFilesImpl(IVcsFileNames fileNames)
        {
            string localPath = GetLocalProj();
            gitService.GetAllRepositoryFiles(fileNames, localPath);
        }

        protected override bool RemoteSwitchSSHToHttpsImpl()
        {
            string localPath = GetLocalProj();
            // Returns the new remote URL, or an empty string when no switch was made.
            var remoteUrl = gitService.RemoteSwitchSSHToHttps(localPath);
            if (string.IsNullOrEmpty(remoteUrl))
            {
                return false;
            }
            // The remote is stored before the https check, so remoteAddress changes even when this
            // method returns false.
            SetAuxProjImpl(remoteUrl);

            if (!remoteAddress.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return true;
        }

        protected override int CleanUpImpl(IVcsFileNames folders)
        {
            // The folders to clean up are passed straight to gitService, and its result becomes
            // the error code.
            return gitService.CleanUp(folders).GetResultErrorCode();
        }

        protected override int CloseProjectImpl()
        {
            // Opening and closing a project need no Git work and only report success.
            return (int)TVcsResult.tvcs_res_K_Ok;
        }

        protected override int CommitImpl(IVcsFileNames fileNames, string comment)
        {
            var userIdentity = GetUserIdentity();
            return gitService.Commit(projectFolder, fileNames, comment, userIdentity, this).GetResultErrorCode();
        }

        protected override int CommitExImpl(IVcsFileNames vcsFileNames, long argCommitTime, string argAuthor, string argComment)
        {
            var userIdentity = GetUserIdentity();
            return gitService.CommitEx(projectFolder, vcsFileNames, argCommitTime, argAuthor, argComment, userIdentity, this).GetResultErrorCode();
        }

        protected override int DiffImpl(string fileName)
        {
            // Diff, Get, History, Properties and RunVcs do nothing here and report success.
            return (int)TVcsResult.tvcs_res_K_Ok;
        }

        protected override string GetAuxProjImpl()
        {
            if (string.IsNullOrWhiteSpace(relativePathInRepository) || string.Equals(relativePathInRepository, @"\", StringComparison.OrdinalIgnoreCase))
            {
                return $"{remoteAddress}/";
            }

            return $"{remoteAddress}/{relativePathInRepository}";
        }

        protected override bool GetCanCacheImpl()
        {
            return true;
        }

        protected override int GetCommandOptionsImpl(TVcsCommand command)
        {
            return (int)TVcsCommandOption.vcs_option_none;
        }

        protected override bool GetConnectedImpl()
        {
            // Always true; see the connected field.
            return connected;
        }

        protected override int GetImpl(IVcsFileNames fileNames)
        {
            return (int)TVcsResult.tvcs_res_K_Ok;
        }

        protected override string GetLocalProjImpl()
        {
            // Returns projectFolder, which only SetLocalProjImpl sets.
            return projectFolder;
        }

        protected override string GetLocationInRepositoryImpl(string fullPath)
        {
            // Relative paths are resolved against the project folder: with projectFolder "C:\W\P",
            // "Sheet1.SchDoc" becomes "C:\W\P\Sheet1.SchDoc".
            if (!Path.IsPathRooted(fullPath))
            {
                fullPath = Path.Combine(projectFolder, fullPath);
            }
            return gitService.GetLocationInRepository(fullPath);
        }

        protected override IDXPProject GetProjectImpl()
        {
            return dxpProject;
        }

        protected override string GetProjectNameImpl()
        {
            return this.projectName;
        }

        protected override int GetProjPathImpl(IVcsDesignVault designVault)
        {
            return (int)TVcsResult.tvcs_res_E_NotImpl;
        }

        protected override bool FetchImpl()
        {
            // Uses workingCopyPath, which LoadFromFileImpl may have set without setting the
            // project folder.
            return gitService.Fetch(workingCopyPath, this);
        }

        protected override IVcsRevisions GetLocalRevisionsImpl(string fileName)
        {
            return gitService.GetLocalRevisions(fileName);
        }

        protected override bool TestConnectionImpl(bool silentMode)
        {
            // The connection test uses the refresh wording for the SSH prompt; declining it
            // reports a failed connection.
            if (!GuardAgainstSSH(TVcsCommand.tvcs_project_refresh))
                return false;

            // Credentials are looked up by the current remote address and are passed on as found.
            var credentials = credentialsService.GetAuth(remoteAddress);
            return gitService.GetTestConnectionResult(credentials, remoteAddress, silentMode, this).IsSuccess;
        }

        void ILastRevisionsCache.AddOrUpdate(LastRevisionsInfo revisions)
        {
            // Keyed by revisions.FileName; a later entry for the same name, in any case, replaces
            // the earlier one.
            lastRevisionsCache.AddOrUpdate(revisions.FileName, revisions, (fn, r) => revisions);
        }

        void ILastRevisionsCache.Clear()
        {
            lastRevisionsCache.Clear();
        }

        protected override IVcsRevisionInfo GetLastRevisionImpl(string fileName, bool useRemoteHistory)
        {
            // Only cached data is returned. On a miss the result is null and Git is not asked, so
            // this depends on the cache having been filled through ILastRevisionsCache.
            if(lastRevisionsCache.TryGetValue(fileName, out LastRevisionsInfo revisions))
            {
                if(!useRemoteHistory)
                {
                    return revisions.LastLocalRevision;
                }

                return revisions.LastRemoteRevision;
            }

            return null;
        }

        protected override int GetRevisionImpl(string fileName, string revision, string revisionFileName)
        {
            return gitService.ExtractRevision(fileName, revision, revisionFileName).GetResultErrorCode();
        }

        protected override IVcsRevisions GetRevisions(string fileName, IVcsBackgroundThread thread)
        {
            // The background thread argument is not used; this project is passed as the fourth
            // argument to gitService.
            return gitService.GetRevisions(fileName, this);
        }

        protected override string GetFilenameUniqueIDForRepositoryImpl(string filename)
        {
            // A file at "lib/a.PcbLib" whose last listed local revision is "abc" gets
            // "abc_lib/a.PcbLib". A file with no local revisions gets just its repository path.
            var file = gitService.GetLocationInRepository(filename);
            var revisions = gitService.GetLocalRevisions(filename);
            if (revisions.GetCount() == 0)
            {
                return file;
            }

            // Uses the last item of the list returned by GetLocalRevisions.
            var revision = revisions.GetItems(revisions.GetCount() - 1).GetRevision();

            return $"{revision}_{file}";
        }

        protected override TVCSStatusSet GetStatus(string fileName, IVcsBackgroundThread thread)
        {
            var gitStatus = gitService.GetStatus(fileName, this);
            return GitStatusToVcsStatusSet(gitStatus);
        }

        protected override TVCSStatusSet GetLocalStatus(string fileName)
        {
            var gitStatus = gitService.GetLocalStatus(fileName);
            return GitStatusToVcsStatusSet(gitStatus);
        }

        protected override string GetOldPathImpl(string path)
        {
            return gitService.GetOldPath(path);
        }

        protected override IVcsFileNames GetOldPathsImpl(IVcsFileNames fileNames)
        {
            // An empty input returns an empty list without calling Git.
            if (fileNames.GetCount() == 0)
            {
                return vcsFileNamesFactory.GetEmptyList();
            }

            // Converted to strings for gitService and back into the host's file-names type.
            var fileNamesStrings = vcsFileNamesFactory.ConvertToStringList(fileNames);
            var oldFileNamesStrings = gitService.GetOldPaths(fileNamesStrings);
            var oldFileNames = vcsFileNamesFactory.CreateFromFileNames(oldFileNamesStrings);

            return oldFileNames;
        }

        protected override TVCSStatusSet GetStatusWithPrefetch(string fileName, IVcsBackgroundThread thread)
        {
            // Each (path, status) pair the service reports during prefetch is mapped and passed to
            // the background thread, if there is one. The return value is the status of fileName
            // itself.
            var gitStatus = gitService.GetStatusWithPrefetch(fileName, this, (path, status) =>
            {
                thread?.ReportStatus(this, path, GitStatusToVcsStatusSet(status));
            }, this);

            return GitStatusToVcsStatusSet(gitStatus);
        }

        protected override bool GetUseCommitImpl()
        {
            return true;
        }

        protected override string GetUserNameImpl()
        {
            var userIdentity = GetUserIdentity();
            // The author name comes from the resolved identity; SetUserNameImpl does not affect
            // it.
            return gitService.GetAuthor(userIdentity);
        }

        protected override int HistoryImpl(IVcsFileNames fileNames)
        {
            return (int)TVcsResult.tvcs_res_K_Ok;
        }

        protected override void InitializeAndAddFilesImpl(IVCSAddFilesSettings settings)
        {
        }

        protected override void LinkLocalFolderImpl(string localFolderFullPath)
        {
        }

        protected override void ListImpl(string localFolderFullPath, IVcsFileNames fileNames)
        {
            var localProjFolder = localFolderFullPath;
            // Lists the folder the caller gives, which need not be the project folder.
            gitService.GetFileList(localProjFolder, fileNames);
        }


        protected override void LoadFromFileImpl(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            //File.Exists originaly, but files moved from design vault are not exist.
            {
                // The file's folder becomes workingCopyPath, and gitService is asked for the
                // remote and relative path of that folder. projectFolder is left unchanged, and an
                // empty or null name changes nothing.
                this.workingCopyPath = Path.GetDirectoryName(fileName);
                this.remoteAddress = this.gitService.GetAddressByPath(this.workingCopyPath);
                this.relativePathInRepository = this.gitService.GetLocationInRepository(this.workingCopyPath);
            }
        }

        protected override int LockImpl(IVcsFileNames fileNames, string comment)
        {
            // Lock and unlock throw instead of returning an error code, so callers must not route
            // them here.
            throw new NotSupportedException();
        }

        protected override int OpenProjectImpl()
        {
            return (int)TVcsResult.tvcs_res_K_Ok;
        }

        protected override int PropertiesImpl(string fileName)
        {
            return (int)TVcsResult.tvcs_res_K_Ok;
        }

        protected override bool IsThreadSafeImpl()
        {
            return true;
        }


        protected override TProviderType ProviderType()
        {
            return TProviderType.pvdr_GenericGit;
        }

        protected override int RemoveImpl(IVcsFileNames fileNames, string comment)
        {
            // RemoveImpl and RemoveProjectImpl both ignore the comment; DeleteImpl differs only by
            // passing purge: true.
            return gitService.Remove(fileNames).GetResultErrorCode();
        }

        protected override int RemoveProjectImpl(IVcsFileNames fileNames, string comment)
        {
            return gitService.Remove(fileNames).GetResultErrorCode();
        }

        protected override int RenameImpl(string oldName, string newName)
        {
            return gitService.Rename(oldName, newName).GetResultErrorCode();
        }

        protected override int ResolveImpl(IVcsFileNames fileNames)
        {
            var userIdentity = GetUserIdentity();
            // Conflicts are resolved by keeping the working-copy versions of the given files.
            return gitService.ResolveUseWorking(fileNames, userIdentity, this).GetResultErrorCode();
        }

        protected override int RunVcsImpl(IVcsFileNames fileNames)
        {
            return (int)TVcsResult.tvcs_res_K_Ok;
        }

        protected override void SaveToFileImpl(string fileName)
        {
        }

        protected override void SetAuxProjImpl(string value)
        {
            // The value is stored as given, with no check; GuardAgainstSSH reads it as is.
            remoteAddress = value;
        }

        protected override void SetLocalProjImpl(string value)
        {
            // Only a trailing directory separator is trimmed: "C:\W\P\" becomes "C:\W\P".
            if(!string.IsNullOrEmpty(value))
            {
                value = value.TrimEnd(Path.DirectorySeparatorChar);
            }

            // A path to an existing file is replaced by its folder: "C:\W\P\P.PrjPcb" becomes
            // "C:\W\P". File.Exists returns false for null, so a null value reaches both fields
            // unchanged.
            if (File.Exists(value))
            {
                value = Path.GetDirectoryName(value);
            }

            this.projectFolder = value;
            this.workingCopyPath = value;            
        }

        protected override void SetProjectImpl(IDXPProject project)
        {
            dxpProject = project;
        }

        protected override void SetProjectNameImpl(string value)
        {
            projectName = value;
        }

        /// <summary>
        /// Ignored; the user name always comes from the identity.
        /// </summary>
        protected override void SetUserNameImpl(string value)
        {
        }

        protected override bool SupportsCommandImpl(TVcsCommand command, string fileName)
        {
            return supportedCommands.Contains(command);
        }

        protected override int UnlockImpl(IVcsFileNames fileNames)
        {
            throw new NotSupportedException();
        }

        protected override IVcsDesignVault DesignVault()
        {
            // Uses the stored remote, or the project folder's remote from gitService when none is
            // stored. The filter chooses a shared vault only when the project reports
            // DM_IsSharedWithMe; with no project, or false, it chooses a non-shared vault.
            string path = string.IsNullOrEmpty(remoteAddress) ? gitService.GetAddressByPath(GetLocalProjImpl()) : remoteAddress;
            return gitPreferences.GetDesignVaultByAddress(path, designVault =>
                    dxpProject?.DM_IsSharedWithMe() == true ?
                        designVault.GetCreateKindKind() == TCreateKind.eCreate_SharedDesignVault :
                        designVault.GetCreateKindKind() != TCreateKind.eCreate_SharedDesignVault
            );
        }

        protected override int UpdateImpl(IVcsFileNames fileNames, bool force)
        {
            // Update pulls the whole project folder; fileNames and force are not passed on.
            if (!GuardAgainstSSH(TVcsCommand.tvcs_project_update))
                return new GitOperationResult("SSH is not supported").GetResultErrorCode();

            var userIdentity = GetUserIdentity();
            return gitService.Pull(projectFolder, userIdentity, this).GetResultErrorCode();
        }

        protected override string RevertImpl(IVcsFileNames fileNames)
        {
            // The list of reverted files is thrown away; RevertExImpl returns it to the caller.
            var operationResult = gitService.Revert(fileNames, out _);
            return operationResult.Message;
        }

        protected override string RevertExImpl(IVcsFileNames fileNames, out IVcsFileNames argReverterFileNames)
        {
            var operationResult = gitService.Revert(fileNames, out argReverterFileNames);
            return operationResult.Message;
        }

        protected override string RevertToRevisionImpl(string revision)
        {
            // Checks out the revision with force set, for the whole project folder.
            return gitService.CheckoutRevision(projectFolder, revision, force: true).Message;
        }

        protected override string DeleteImpl(IVcsFileNames fileNames)
        {
            return gitService.Remove(fileNames, purge: true).Message;
        }

        protected override string GetRepositoryRootImpl()
        {
            // The stored remote only, without the relative path that GetAuxProjImpl adds.
            return remoteAddress;
        }


        TVCSStatusSet GitStatusToVcsStatusSet(NGitFileStatus gitStatus)
        {
            var set = new TVCSStatusSet();
            
            // Unknown or wrong-case files get an empty set, so they show no status at all.
            if (gitStatus.HasFlag(NGitFileStatus.Unknown) || gitStatus.HasFlag(NGitFileStatus.WrongFileCase))
            {
                return set;
            }

            set.Add(TVCSStatus.tvcss_Unchanged);  // Every file is up to date or needs update

            // The flags are checked one by one, so several can add to the same set:
            // Modified|Staged gives {Unchanged, Modified, CheckedOut}.
            if (gitStatus.HasFlag(NGitFileStatus.NeedsUpdate))
            {
                set.Add(TVCSStatus.tvcss_NeedUpdate);
            }

            if (gitStatus.HasFlag(NGitFileStatus.NeedsMerge))
            {
                set.Add(TVCSStatus.tvcss_Merged);
            }

            if (gitStatus.HasFlag(NGitFileStatus.Conflict))
            {
                set.Add(TVCSStatus.tvcss_Conflicted);
            }

            if (gitStatus.HasFlag(NGitFileStatus.Modified))
            {
                set.Add(TVCSStatus.tvcss_Modified);
            }

            if (gitStatus.HasFlag(NGitFileStatus.Staged))
            {
                set.Add(TVCSStatus.tvcss_CheckedOut);
            }

            // Partial counts as both checked out and needing an update.
            if (gitStatus.HasFlag(NGitFileStatus.Partial))
            {
                set.Add(TVCSStatus.tvcss_CheckedOut);
                set.Add(TVCSStatus.tvcss_NeedUpdate);
            }

            // Ignored adds a status only together with Staged, which adds NeedUpdate, or otherwise
            // Removed, which adds Ignored. Ignored|Removed gives {Unchanged, Ignored}, and Ignored
            // alone gives just {Unchanged}.
            if (gitStatus.HasFlag(NGitFileStatus.Ignored))
            {
                if (gitStatus.HasFlag(NGitFileStatus.Staged))
                {
                    set.Add(TVCSStatus.tvcss_NeedUpdate);
                }
                else if (gitStatus.HasFlag(NGitFileStatus.Removed))
                {
                    set.Add(TVCSStatus.tvcss_Ignored);
                }
            }

            if (gitStatus.HasFlag(NGitFileStatus.AuthInvalid))
            {
                set.Add(TVCSStatus.tvcss_AuthInvalid);
            }

            return set;
        }


        string GetFullRepositoryAddress(IVcsDesignVault gitVault, string path, string localPath, out string clonePath)
        {
            // Slashes and backslashes are trimmed from both ends of path first: "/repo/" becomes
            // "repo".
            path = path.Trim('\\', '/');
            var repositoryAddress = gitVault.GetRepositoryAddress();
            // HostedEgis vaults clone the vault address unchanged, and the clone folder is
            // localPath with the path text removed. With path "proj" and localPath "C:\W\proj",
            // the result is "C:\W\" and then, after trimming, "C:\W".
            if (gitVault.Internal_GetRepositoryType() == (int)TRepositoryType.btRepository_HostedEgis)
            {
                clonePath = string.IsNullOrWhiteSpace(path) ? localPath : localPath.Replace(path, "");
                clonePath = clonePath?.Trim()?.Trim('\\');
                return repositoryAddress;
            }

            clonePath = localPath;
            if (!string.IsNullOrEmpty(path))
            {
                repositoryAddress = $"{repositoryAddress}/{path}.git";
            }
            return repositoryAddress;
        }

        UserIdentity GetUserIdentity()
        {
            var designVault = DesignVault();
            // When no design vault matches, the identity is looked up as for a HostedEgis
            // repository.
            var repositoryType = designVault?.GetRepositoryType() ?? TRepositoryType.btRepository_HostedEgis;
            return userIdentityService.GetMelnotroIdentity(repositoryType);
        }
        #endregion

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            // Beyond the base services, matches "GitVcsProject" in any case and "VcsShareProject"
            // only with exact case, because string.Equals with two strings compares ordinally.
            return base.SupportsServiceImpl(argServiceName) ||
                nameof(GitVcsProject).Equals(argServiceName, StringComparison.OrdinalIgnoreCase) ||
                string.Equals("VcsShareProject", argServiceName);
        }

    }
}
