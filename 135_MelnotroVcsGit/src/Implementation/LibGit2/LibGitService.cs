/*
 * Gives the host's version-control layer its Git operations through LibGit2Sharp: clone, fetch,
 * pull, push, commit, stage, revert, status queries, conflict resolution, rename tracking and
 * repository migration. Most public methods pass a lambda to GitServiceHelpers.
 * SafeExecuteOnRepository opens the repository found from a path, and SafeExecuteWithRetry also
 * supplies a remote and is given the credentials provider. Credentials come from CreateAuthOptions
 * fed into that provider. Fetches share one timestamp and one mutex, so status calls within 30
 * seconds of the last fetch reuse local data. Pull and ResolveUseWorking stash local work under a
 * marker message, merge, reapply the stash and send leftover conflicts through user dialogs and
 * ResolveConflict.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Vcs.Common.Classes;
using Melnotro.Vcs.Git.Contracts;
using Melnotro.Vcs.Git.Contracts.Interfaces;
using Melnotro.Vcs.Git.Contracts.Interfaces.Dialogs;
using Melnotro.Vcs.Git.Contracts.Interfaces.Services;
using Melnotro.Vcs.Git.Contracts.Interfaces.Windows;
using Melnotro.Vcs.Git.Contracts.Models;
using Melnotro.Vcs.Git.Extensions;
using Melnotro.Vcs.Git.Implementation.LibGit2.Progress;
using Melnotro.Vcs.Git.Properties;
using Melnotro.Vcs.Git.Services;
using DXP;
using LibGit2Sharp;
using EDP;
using RT_LoggerInterfaces;
using Utils = DXP.Utils;

namespace Melnotro.Vcs.Git.Implementation.LibGit2
{
    internal partial class LibGitService
    {
        #region Fields

        /// <summary>
        /// How long fetched remote data counts as fresh. FetchData skips an unforced fetch if less
        /// than this has passed since lastFetch.
        /// </summary>
        private readonly TimeSpan repositoryStatusAliveTime = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Start time of the latest fetch by this instance, for any repository. It starts at
        /// MinValue so the first unforced FetchData always fetches, and Fetch writes it before
        /// contacting the remote.
        /// </summary>
        private DateTimeOffset lastFetch = DateTimeOffset.MinValue;

        private readonly IFileSystemService fileSystemService;
        private readonly IGitVcsFileNamesFactory vcsFileNamesFactory;
        private readonly ILogger logger;
        private readonly ICredentialsProvider credentialsProvider;
        private readonly IUIFactory uiFactory;
        private readonly GitServiceHelpers gitServiceHelpers;
        private readonly UserIdentityService userIdentityService;
        /// <summary>
        /// Prefix of every auto-stash message that Pull and ResolveUseWorking create.
        /// GetIndexAutoStash searches stash messages for it to find that stash again.
        /// </summary>
        private const string MarkerAutoStashe = "Auto stash before merge of";

        /// <summary>
        /// Serialises fetches started through FetchData. A caller that finds it taken waits for the
        /// running fetch and then skips its own.
        /// </summary>
        private readonly Mutex locker;

        #endregion

        #region Init

        /// <summary>
        /// Only stores its dependencies and builds the helpers. The logger is null when any link of
        /// the client chain returns null, so every log call uses a null-conditional.
        /// </summary>
        public LibGitService(IClient client, ICredentialsProvider credentialsProvider, IUIFactory uiFactory, ICredentialsService credentialsService, UserIdentityService userIdentityService,
            IFileSystemService fileSystemService, IGitVcsFileNamesFactory vcsFileNamesFactory)
        {
            this.credentialsProvider = credentialsProvider;
            this.uiFactory = uiFactory;
            this.userIdentityService = userIdentityService;
            this.fileSystemService = fileSystemService;
            this.vcsFileNamesFactory = vcsFileNamesFactory;
            this.logger = client?.GetClientAPI()?.GetLogManager()?.CreateLogger(Assembly.GetExecutingAssembly().GetName().Name);

            gitServiceHelpers = new GitServiceHelpers(new AuthHandler(uiFactory, credentialsService), uiFactory, logger);
            locker = new Mutex();
        }

        /// <summary>
        /// Releases the mutex handle when the instance is collected; no other member disposes it.
        /// </summary>
        ~LibGitService()
        {
            locker?.Dispose();
        }

        /// <summary>
        /// Picks the author and committer. An explicit userIdentity wins. Otherwise the
        /// repository's Git config (user.name and user.email) is used, and if the config yields no
        /// signature, the identity from userIdentityService for TRepositoryType.GITEA fills in.
        /// Returns null only when both arguments are null. Every signature is stamped with the
        /// current local time.
        /// </summary>
        public LibGit2Sharp.Signature GetSignature(UserIdentity userIdentity, LibGit2Sharp.Repository repository)
        {
            if (userIdentity != null)
            {
                return new LibGit2Sharp.Signature(userIdentity.Name, userIdentity.Email, DateTimeOffset.Now);
            }

            if (repository != null)
            {
                var signature = repository.Config.BuildSignature(DateTimeOffset.Now);
                if (signature == null)
                {
                    var identity = userIdentityService.GetMelnotroIdentity(TRepositoryType.GITEA);
                    signature = new LibGit2Sharp.Signature(identity.Name, identity.Email, DateTimeOffset.Now);
                }

                return signature;
            }

            return null;
        }

        /// <summary>
        /// Folds LibGit2Sharp status flags into NGitFileStatus flags by OR-ing one target flag for
        /// each source flag found. DeletedFromIndex stops the scan early, so workdir flags that
        /// come with it are dropped. A result of None, which includes FileStatus.Unaltered (value
        /// 0), becomes Committed. Examples: NewInIndex | ModifiedInWorkdir gives Added |
        /// LocalModified, and DeletedFromIndex | NewInWorkdir gives ServerDeleted alone.
        /// </summary>
        private NGitFileStatus MapStatus(FileStatus state)
        {
            NGitFileStatus result = 0;

            if (state.HasFlag(FileStatus.Nonexistent))
            {
                result |= NGitFileStatus.Missing;
            }

            if (state.HasFlag(FileStatus.NewInIndex))
            {
                result |= NGitFileStatus.Added;
            }

            if (state.HasFlag(FileStatus.ModifiedInIndex))
            {
                result |= NGitFileStatus.LocalModified;
            }

            if (state.HasFlag(FileStatus.DeletedFromIndex))
            {
                result |= NGitFileStatus.ServerDeleted;
                return result;
            }

            if (state.HasFlag(FileStatus.RenamedInIndex))
            {
                result |= NGitFileStatus.Renamed;
            }

            if (state.HasFlag(FileStatus.TypeChangeInIndex))
            {
                result |= NGitFileStatus.LocalModified;
            }

            if (state.HasFlag(FileStatus.NewInWorkdir))
            {
                result |= NGitFileStatus.NotTracked;
            }

            if (state.HasFlag(FileStatus.ModifiedInWorkdir))
            {
                result |= NGitFileStatus.LocalModified;
            }

            if (state.HasFlag(FileStatus.DeletedFromWorkdir))
            {
                result |= NGitFileStatus.Missing;
            }

            if (state.HasFlag(FileStatus.TypeChangeInWorkdir))
            {
                result |= NGitFileStatus.LocalModified;
            }

            if (state.HasFlag(FileStatus.RenamedInWorkdir))
            {
                result |= NGitFileStatus.Renamed;
            }

            if (state.HasFlag(FileStatus.Unreadable))
            {
                result |= NGitFileStatus.LocalModified;
            }

            if (state.HasFlag(FileStatus.Ignored))
            {
                result |= NGitFileStatus.Ignored;
            }

            if (state.HasFlag(FileStatus.Conflicted))
            {
                result |= NGitFileStatus.Conflicted;
            }

            if (result == NGitFileStatus.None)
            {
                result |= NGitFileStatus.Committed;
            }

            return result;
        }

        /// <summary>
        /// Builds fetch options for read access to the project's remote, sending progress to the
        /// monitor and using CertificateCheck. Pull, ResolveUseWorking and Fetch all take their
        /// fetch options from here.
        /// </summary>
        private FetchOptions FetchOptions(CloneProgressMonitor libGitProgressMonitor, IVcsProject vcsProject)
        {
            var fetchOptions = new FetchOptions
            {
                CredentialsProvider =
                    credentialsProvider.GetCredentialsProvider(CreateAuthOptions(vcsProject, AccessRight.Read)),
                OnProgress = libGitProgressMonitor.OnProgress,
                OnTransferProgress = libGitProgressMonitor.OnTransferProgress,
                CertificateCheck = CertificateCheck
            };
            return fetchOptions;
        }

        /// <summary>
        /// Returns LibGit2Sharp's own validity verdict unchanged, so the connection goes ahead
        /// exactly when the library found the certificate valid.
        /// </summary>
        private bool CertificateCheck(Certificate certificate, bool valid, string host)
        {
            return valid;
        }

        #endregion

        /// <summary>
        /// Conflicts already in the index are settled first; if the user resolved them, the commit
        /// dialog opens instead of a push. Otherwise the current branch is pushed to its upstream
        /// ref, or to its own ref when none is set, and a branch without an upstream is then linked
        /// to the matching remote-tracking branch. A rejected non-fast-forward push can lead to a
        /// pull followed by the commit dialog.
        /// </summary>
        public GitOperationResult Push(string path, UserIdentity userIdentity, IVcsProject vcsProject)
        {
            return gitServiceHelpers.SafeExecuteWithRetry(path,
                (repository, remote) =>
                {
                    try
                    {
                        GitOperationResult operationResult;
                        bool resolveByUser;
                        // CheckConflicts returns true only when conflicts remain after asking the
                        // user; operationResult then holds the error to return.
                        if (CheckConflicts(repository, out operationResult, out resolveByUser))
                        {
                            return operationResult;
                        }

                        // The user has just resolved conflicts, which leaves a merge to commit, so
                        // the commit dialog opens and no push is made on this call.
                        if (resolveByUser)
                        {
                            Utils.RunCommand("VersionControl:VersionControl", "ObjectKind=FocusedProject|Action=CommitProject"); // open commit dialog
                            return GitOperationResult.Success;
                        }

                        // Pushing needs update rights as well as read rights. Under bearer-token
                        // auth the subscription warning comes before the transfer.
                        var authOptions = CreateAuthOptions(vcsProject, AccessRight.Read | AccessRight.Update);
                        if (authOptions.AuthMethod == AuthMethod.BearerToken)
                        {
                            ShowLicenseLimitIfNeeded();
                        }

                        using (var dialog = uiFactory.CreateProgressDialog())
                        {
                            dialog.Title = Resources.Git_ProgressDialogTitle;
                            dialog.Show();

                            var libGitProgressMonitor = new PushProgressMonitor(dialog.ViewModel);

                            // This is null when the branch has no upstream. Then the head's own
                            // canonical name, such as refs/heads/main, is pushed, and pushBranch
                            // stays null to trigger the tracking update below.
                            string pushBranch = repository.Head.UpstreamBranchCanonicalName;
                            string branchName = pushBranch ?? repository.Head.CanonicalName;
                            var pushoptions = new PushOptions
                            {
                                CredentialsProvider = credentialsProvider.GetCredentialsProvider(authOptions),
                                OnPackBuilderProgress = libGitProgressMonitor.OnPackBuilderProgress,
                                OnPushTransferProgress = libGitProgressMonitor.OnPushTransferProgress,
                                CertificateCheck = CertificateCheck
                            };
                            var retry = false;
                            try
                            {
                                repository.Network.Push(remote, branchName, pushoptions);
                            }
                            catch (LibGit2SharpException ex)
                            {
                                // Only this one message under bearer-token auth gets a second try.
                                // The host is asked to invalidate its cached share tokens, and the
                                // push is retried only if the command reports Result=True
                                // (compared ignoring case). Any other failure, or an invalidation
                                // that does not report true, rethrows the original exception.
                                if (authOptions.AuthMethod == AuthMethod.BearerToken &&
                                    ex.Message.Contains("failed to parse supported auth schemes"))
                                {
                                    var authResult = string.Empty;
                                    string authorized = string.Empty;

                                    Utils.RunCommand("EDMSInterface:InvalidateShareManagerTokens", ref authResult);
                                    if (!Utils.GetParamterValue(authResult, "Result", ref authorized)
                                        || !string.Equals(authorized, bool.TrueString,
                                            StringComparison.OrdinalIgnoreCase))
                                    {
                                        throw;
                                    }

                                    retry = true;
                                }
                                else
                                {
                                    throw;
                                }
                            }

                            // The retry uses the same options object and runs once; a second
                            // failure propagates to the catch blocks below.
                            if (retry)
                            {
                                repository.Network.Push(remote, branchName, pushoptions);
                            }

                            if (pushBranch == null)
                            {
                                // After the first push the remote-tracking branch exists, so the
                                // one whose upstream matches the head becomes the head's tracked
                                // branch. First throws if none matches, and the general catch
                                // below records and rethrows that.
                                var trackedBranch = repository.Branches.First(branch =>
                                    branch.IsRemote && branch.RemoteName == remote.Name &&
                                    branch.UpstreamBranchCanonicalName == repository.Head.CanonicalName);

                                repository.Branches.Update(repository.Head,
                                    b => b.TrackedBranch = trackedBranch.CanonicalName);
                            }

                            return GitOperationResult.Success;
                        }
                    }
                    catch (NonFastForwardException)
                    {
                        // The remote has commits the local branch lacks. If the user agrees, a
                        // full Pull (with its own retry and conflict handling) runs and the commit
                        // dialog opens for another push. Otherwise the exception propagates;
                        // because only one catch clause handles an exception, it is not sent to
                        // analytics.
                        if (uiFactory.GetPushAdditialAction() &&
                            Pull(path, userIdentity, vcsProject).IsSuccess)
                        {

                            Utils.RunCommand("VersionControl:VersionControl", "ObjectKind=FocusedProject|Action=CommitProject"); // open commit dialog
                            return GitOperationResult.Success;
                        }

                        throw;
                    }
                    catch (Exception exception)
                    {
                        // Any other failure goes to analytics and is rethrown so
                        // SafeExecuteWithRetry receives it.
                        EDP.Analytics.TrackFeatureException("Project", "VCS.Git.Push.Fail", exception);
                        throw;
                    }
                }, credentialsProvider, vcsProject);
        }

        /// <summary>
        /// Warns only when a security server manager exists and reports no active subscription. A
        /// null manager, or a true answer, shows nothing.
        /// </summary>
        private void ShowLicenseLimitIfNeeded()
        {
            var securityServerManager = DXP.GlobalVars.Client.GetSecurityServerManager();
            if (securityServerManager?.HasActiveSubscription() == false)
            {
                uiFactory.ShowWarning(Melnotro.Vcs.Git.UI.Properties.Resources.Git_LicenseSubscriptionExpired);
            }
        }

        /// <summary>
        /// Refuses to clone into a folder tied to another remote (see CheckForExistenceRepository),
        /// then clones inside the retry wrapper with a progress dialog. The explicit auth method is
        /// passed to CreateAuthOptions so a caller can force bearer-token auth. Failures go to
        /// analytics and are rethrown to the wrapper.
        /// </summary>
        public GitOperationResult Clone(string repositoryAddress, string path, AuthMethod method,
            IVcsProject vcsProject)
        {
            var initialResult = CheckForExistenceRepository(path, repositoryAddress);
            if (!initialResult.IsSuccess)
            {
                return initialResult;
            }

            return gitServiceHelpers.SafeExecuteWithRetry(repositoryAddress, () =>
            {
                try
                {
                    using (var dialog = uiFactory.CreateProgressDialog())
                    {
                        dialog.Title = Resources.Git_ProgressDialogTitle;
                        dialog.Show();

                        var libGitProgressMonitor = new CloneProgressMonitor(dialog.ViewModel);
                        // The FetchOptions helper has no auth-method parameter, so the fetch
                        // settings are filled inline through a nested initializer on the instance
                        // CloneOptions creates.
                        var cloneOptions = new CloneOptions
                        {
                            FetchOptions = {
                            CredentialsProvider =
                                credentialsProvider.GetCredentialsProvider(CreateAuthOptions(vcsProject,
                                    AccessRight.Read,
                                    method)),
                            OnProgress = libGitProgressMonitor.OnProgress,
                            OnTransferProgress = libGitProgressMonitor.OnTransferProgress,
                            CertificateCheck = CertificateCheck
                            },
                            OnCheckoutProgress = libGitProgressMonitor.OnCheckoutProgress
                        };

                        Repository.Clone(repositoryAddress, path, cloneOptions);
                        return GitOperationResult.Success;
                    }
                }
                catch (Exception exception)
                {
                    EDP.Analytics.TrackFeatureException("Project", "VCS.Git.Checkout.Fail", exception);
                    throw;
                }

            }, credentialsProvider);
        }
        /// <summary>
        /// Decides how credentials are requested. Bearer token is used when the caller asks for it,
        /// or when the project's design vault has create kind eCreateKind_DXP and repository type
        /// GITEA; all else uses username and password. A share project with both server and subject
        /// GUIDs returns those IDs at once. Otherwise, for either method, the project's vault GUID
        /// and managed-project GUID are added when a project exists. A null vcsProject yields only
        /// the access right and the method.
        /// </summary>
        private AuthOptions CreateAuthOptions(IVcsProject vcsProject, AccessRight accessRight, AuthMethod? method = null)
        {
            var authOptions = new AuthOptions { AccessRight = accessRight };

            bool useBearerToken = false;
            if (method == AuthMethod.BearerToken)
            {
                useBearerToken = true;
            }
            else
            {
                var designVault = vcsProject?.DesignVault();
                if (designVault != null
                    && designVault.GetCreateKindKind() == TCreateKind.eCreateKind_DXP
                    && designVault.GetRepositoryType() == TRepositoryType.GITEA)
                {
                    useBearerToken = true;
                }
            }

            if (useBearerToken)
            {
                authOptions.AuthMethod = AuthMethod.BearerToken;

                var shareProject = vcsProject as IVcsShareProject;
                // Both GUIDs must be non-empty. If either is missing, the bearer-token options
                // fall through and get the project's vault and managed-project IDs below.
                if (!String.IsNullOrEmpty(shareProject?.GetSubjectGUID())
                    && !String.IsNullOrEmpty(shareProject?.GetServerGUID()))
                {
                    authOptions.ServerId = shareProject?.GetServerGUID();
                    authOptions.SubjectId = shareProject?.GetSubjectGUID();
                    return authOptions;
                }
            }
            else
            {
                authOptions.AuthMethod = AuthMethod.UsernamePassword;
            }
             

            var project = vcsProject?.GetProject();
            if (project != null)
            {
                authOptions.ServerId = project.DM_VaultGUID();
                authOptions.ManagedProjectGUID = project.DM_ManagedProjectGUID();
            }

            return authOptions;
        }

        /// <summary>
        /// Settles existing conflicts, fetches, and returns early when nothing new exists upstream.
        /// It then stashes local work including untracked files, merges the tracked branch,
        /// reapplies the stash and lets the user resolve what is left. The stash message, e.g. Auto
        /// stash before merge of "main" and "origin/main", starts with MarkerAutoStashe so
        /// UserResolveConflicts can find it later.
        /// </summary>
        public GitOperationResult Pull(string path, UserIdentity userIdentity, IVcsProject vcsProject)
        {
            return gitServiceHelpers.SafeExecuteWithRetry(path,
                (repository, remote) =>
                {
                    GitOperationResult conflictsResult;
                    bool resolveByUser;
                    if (CheckConflicts(repository, out conflictsResult, out resolveByUser))
                    {
                        return conflictsResult;
                    }

                    if (IsRepositoryUpToDate(repository, vcsProject))
                    {
                        return GitOperationResult.Success;
                    }

                    var signature = GetSignature(userIdentity, repository);
                    var stashMessage = MarkerAutoStashe + " \"" + repository.Head.FriendlyName + "\"" +
                                       " and " + "\"" + repository.Head.RemoteName + "/" +
                                       repository.Head.FriendlyName + "\"";

                    // Stashing first lets the merge run on a clean working tree. stash is checked
                    // for null below before it is reapplied or dropped.
                    var stash = repository.Stashes.Add(signature, stashMessage, StashModifiers.IncludeUntracked);

                    using (var dialog = uiFactory.CreateProgressDialog())
                    {
                        dialog.Title = Resources.Git_ProgressDialogTitle;
                        dialog.Show();

                        var libGitProgressMonitor = new CloneProgressMonitor(dialog.ViewModel);

                        // FailOnConflict false lets the merge finish with conflicts recorded in
                        // the index instead of aborting, so they can be shown to the user.
                        Commands.Pull(repository, GetSignature(userIdentity, repository),
                            new PullOptions
                            {
                                FetchOptions = FetchOptions(libGitProgressMonitor, vcsProject),
                                MergeOptions = new MergeOptions
                                {
                                    OnCheckoutProgress = libGitProgressMonitor.OnCheckoutProgress,
                                    FastForwardStrategy = FastForwardStrategy.Default,
                                    FailOnConflict = false
                                }
                            });
                    }

                    // Index 0 is the newest stash, the one just added. Applying it can itself
                    // cause conflicts with the merged files.
                    if (stash != null)
                    {
                        repository.Stashes.Apply(0);
                    }

                    // If the user leaves conflicts, the stash stays in the list.
                    // UserResolveConflicts drops it itself once every conflict is gone.
                    if (repository.Index.Conflicts.Any())
                    {
                        UserResolveConflicts(repository);

                        if (repository.Index.Conflicts.Any())
                        {
                            return new GitOperationResult(Resources.Git_PulledChangesAreConflicts);
                        }
                    }
                    else if (stash != null)
                    {
                        // With no conflicts the stash applied cleanly, so it is dropped.
                        repository.Stashes.Remove(0);
                    }

                    return GitOperationResult.Success;
                }, credentialsProvider, vcsProject);
        }

        public string RemoteSwitchSSHToHttps(string path)
        {
            return gitServiceHelpers.SafeExecuteOnRepository(path,
                repository =>
               {
                   Remote remote = repository.Network.Remotes[repository.Head.RemoteName];
                   if (remote == null)
                       return null;
                   else if (remote.Url.StartsWith("git@", StringComparison.OrdinalIgnoreCase))
                   {
                       // The first group is greedy, so host and path are split at the last colon
                       // in the URL.
                       string newUrl = Regex.Replace(remote.Url, "git@(.+):(.+)", "https://$1/$2", RegexOptions.IgnoreCase);
                       var testResult = TestConnectionWithRetry(newUrl, true);
                       if (!testResult.IsSuccess)
                       {
                           // Show error with details if available
                           string errorMessage = Resources.VCS_SSHToHttpsFailed;
                           if (!string.IsNullOrEmpty(testResult.Message))
                           {
                               errorMessage += "\n\nError Details:\n" + testResult.Message;
                           }
                           uiFactory.ShowError(errorMessage, null);
                           return null;
                       }
                       repository.Network.Remotes.Update(remote.Name, r => r.Url = newUrl);
                       // Read again after the update so the URL returned is the one now stored in
                       // the config.
                       remote = repository.Network.Remotes[repository.Head.RemoteName];
                   }
                   return remote.Url;
               }, (string)null);
        }

        /// <summary>
        /// A path counts as under version control when Discover finds a repository for it.
        /// </summary>
        internal bool IsUnderVersionControlImpl(string directory)
        {
            return !string.IsNullOrEmpty(gitServiceHelpers.Discover(directory));
        }

        /// <summary>
        /// Fetches first, bypassing the shared mutex and the 30-second window, with a progress
        /// model bound to no dialog. It then looks for commits reachable from the tracked branch
        /// tip but not from HEAD. Any such commit means the branch is behind. A branch that is only
        /// ahead, or has no tracked branch or tip, counts as up to date.
        /// </summary>
        private bool IsRepositoryUpToDate(Repository repo, IVcsProject vcsProject)
        {
            Fetch(repo, new CloneProgressMonitor(new UI.ViewModels.ProgressMonitorViewModel()), vcsProject);

            var trackedBranch = repo.Head.TrackedBranch;
            if (trackedBranch == null || trackedBranch.Tip == null)
            {
                return true;
            }

            var notExist =
                repo.Commits.QueryBy(new CommitFilter
                    {
                        IncludeReachableFrom = trackedBranch.Tip.Id,
                        ExcludeReachableFrom = repo.Head.Tip.Id
                    })
                    .Any();

            return !notExist;
        }

        /// <summary>
        /// Walks stashes from the newest (index 0) and returns the position of the first whose
        /// message contains MarkerAutoStashe, or -1 when none does.
        /// </summary>
        private int GetIndexAutoStash(Repository repository)
        {
            if (repository == null)
            {
                throw new ArgumentNullException(nameof(repository));
            }

            int i = 0;
            foreach (var stash in repository.Stashes)
            {
                if (stash.Message.Contains(MarkerAutoStashe))
                {
                    return i;
                }

                i++;
            }

            return -1;
        }

        /// <summary>
        /// Collects every index conflict with a display path (ours, else theirs, else ancestor) and
        /// a type, asks the user for a choice per file, and applies each choice through
        /// ResolveConflict. Conflicts with no path on any side are not offered. Files the user
        /// leaves without a state stay conflicted, and a null answer leaves everything as it was.
        /// The auto stash found on entry is dropped once no conflicts remain.
        /// </summary>
        private void UserResolveConflicts(Repository repository)
        {
            List<ConflictFile> conflicts = new List<ConflictFile>();

            int indexStash = GetIndexAutoStash(repository);

            foreach (var conflict in repository.Index.Conflicts)
            {
                string filePath = null;
                if (conflict.Ours != null)
                    filePath = conflict.Ours.Path;
                else if (conflict.Theirs != null)
                    filePath = conflict.Theirs.Path;
                else if (conflict.Ancestor != null)
                    filePath = conflict.Ancestor.Path;

                ConflictType conflictType = ConflictType.None;
                // The type comes from which sides exist. Both missing is DeletedByBoth, both
                // present is Modified, only ours is DeletedByThem, and only theirs is DeletedByUs.
                if (conflict.Ours == null && conflict.Theirs == null)
                    conflictType = ConflictType.DeletedByBoth;
                else if (conflict.Ours != null && conflict.Theirs != null)
                    conflictType = ConflictType.Modified;
                else if (conflict.Ours != null && conflict.Theirs == null)
                    conflictType = ConflictType.DeletedByThem;
                else if (conflict.Ours == null && conflict.Theirs != null)
                    conflictType = ConflictType.DeletedByUs;

                if (!string.IsNullOrEmpty(filePath))
                    conflicts.Add(new ConflictFile(conflict, filePath, conflictType));
            }

            IEnumerable<ConflictFile> conflictResolutionState =
                uiFactory.GetConflictStrategyByUser(conflicts);
            if (conflictResolutionState != null)
            {
                foreach (var resolvedConflict in conflictResolutionState)
                {
                    var conflict = resolvedConflict?.Conflict as Conflict;
                    if (conflict != null)
                    {
                        if (resolvedConflict.State != null)
                        {
                            // rename csproj warning section
                            if (string.Equals(Path.GetExtension(resolvedConflict.FilePath), ".PrjPcb",
                                StringComparison.OrdinalIgnoreCase))
                            {
                                // For .PrjPcb project files the user is warned, before the file is
                                // replaced, about documents listed only on the side being
                                // discarded.
                                CheckWarnProjectStructureConflict(repository, conflict, resolvedConflict.State.Value);
                            }
                            // auto stash
                            ConflictState conflictState;
                            // When a conflict comes from reapplying the auto stash, its theirs
                            // blob is the stashed local version, because the stash's worktree
                            // entry has the same id. So the user's choice is mirrored: UseMe
                            // becomes UseServer and the reverse. Conflicts from the merge itself
                            // keep the choice as given.
                            if (indexStash != -1)
                            {
                                var stash = repository.Stashes[indexStash];
                                if (stash != null && conflict.Theirs != null &&
                                    Equals(stash.WorkTree[conflict.Theirs.Path]?.Target.Id, conflict.Theirs.Id))
                                {
                                    conflictState = resolvedConflict.State.Value == ConflictState.UseMe
                                        ? ConflictState.UseServer
                                        : ConflictState.UseMe;
                                }
                                else
                                {
                                    conflictState = resolvedConflict.State.Value;
                                }
                            }
                            else
                            {
                                conflictState = resolvedConflict.State.Value;
                            }

                            ResolveConflict(repository, conflict,
                                conflictState);
                        }
                    }
                }

                // The saved index is still valid here because no stash was added or removed in
                // between.
                if (!repository.Index.Conflicts.Any() && indexStash != -1)
                {
                    repository.Stashes.Remove(indexStash);
                }
            }
        }

        /// <summary>
        /// Parses the conflicting project file and checks the side being discarded: ours when the
        /// server copy wins, theirs when the local copy wins. It lists the DocumentPath values that
        /// GetAddings reports under Document sections for that side. If there are any, they are
        /// shown in an information dialog. Nothing happens when ParseConflictDiff returns false or
        /// no entries are found.
        /// </summary>
        private void CheckWarnProjectStructureConflict(Repository repository, Conflict conflict,
            ConflictState resolveState)
        {
            IniParserService iniParser = new IniParserService();
            if (iniParser.ParseConflictDiff(repository, conflict))
            {
                string matchHeaderPrj = "Document";
                string matchKeyPrj = "DocumentPath";

                List<string> changingFilePaths = new List<string>();

                switch (resolveState)
                {
                    case ConflictState.UseServer:
                        changingFilePaths = iniParser.GetAddings(matchHeaderPrj, matchKeyPrj, DiffTarget.Ours).ToList();
                        break;
                    case ConflictState.UseMe:
                        changingFilePaths = iniParser.GetAddings(matchHeaderPrj, matchKeyPrj, DiffTarget.Theirs).ToList();
                        break;
                }

                if (changingFilePaths.Any())
                {
                    string resolveFilesString = string.Join(System.Environment.NewLine, changingFilePaths);
                    StringBuilder message = new StringBuilder(Resources.Git_RenameResolveFilesMissingTop);
                    message.AppendLine();
                    message.AppendLine();
                    message.AppendLine(resolveFilesString);
                    message.AppendLine();
                    message.AppendLine(Resources.Git_RenameResolveFilesMissingAddExisting);
                    message.AppendLine();
                                        
                    Utils.RunTaskDialog("User action required", message.ToString(), new List<string>() { "Ok" }, TaskDialogIcon.Information, true);
                }
            }            
        }

        /// <summary>
        /// Forces a fetch, then computes status for the whole repository in one pass, reports every
        /// file through statusCallback, and returns the status of filename. Local flags from
        /// MapStatus are merged per path with flags from GetServerStatus when the head tracks a
        /// branch with a common ancestor. With no tracking but existing commits, every file gets
        /// ServerNew. Directories report Committed, and NotTracked is the fallback given to the
        /// helper.
        /// </summary>
        public NGitFileStatus GetStatusWithPrefetch(string filename, IVcsProject vcsProject,
            Action<string, NGitFileStatus> statusCallback,
            ILastRevisionsCache lastRevisionsCache)
        {
            return gitServiceHelpers.SafeExecuteOnRepository(filename,
                repository =>
                {
                    try
                    {
                        FetchData(repository, vcsProject, true);

                        if (Directory.Exists(filename))
                        {
                            return NGitFileStatus.Committed;
                        }

                        // This is an exact comparison, so a file marked Ignored together with any
                        // other flag goes on to the full scan.
                        if ((int)repository.RetrieveStatus(filename) == (int)FileStatus.Ignored)
                        {
                            // ignored file
                            return NGitFileStatus.Ignored;
                        }

                        var repositoryStatus = repository.RetrieveStatus(new StatusOptions { IncludeUnaltered = true });

                        var statusValues = repositoryStatus.Select(
                            entry => Tuple.Create(entry.FilePath, MapStatus(entry.State)));

                        var commonAncestor = repository.Head.TrackingDetails.CommonAncestor;
                        var baseStatus = NGitFileStatus.None;
                        if (repository.Head.IsTracking && commonAncestor != null)
                        {
                            var serverStatus = GetServerStatus(repository, commonAncestor);
                            statusValues = statusValues.Concat(serverStatus);
                        }
                        else if (repository.Head.Commits.Any())
                        {
                            baseStatus = NGitFileStatus.ServerNew;
                        }

                        // Example: "src/a.txt" with LocalModified from the working tree and
                        // ServerModified from the tracked branch becomes one entry. Its key is the
                        // working directory joined with src/a.txt in platform separators, and its
                        // value is baseStatus | LocalModified | ServerModified.
                        Dictionary<string, NGitFileStatus> statuses = statusValues
                            .GroupBy(kv => kv.Item1)
                            .ToDictionary(g =>
                                Path.Combine(repository.Info.WorkingDirectory,
                                    g.Key.Replace("/", Path.DirectorySeparatorChar.ToString())),
                                g => g.Aggregate(baseStatus, (status, pair) => status | pair.Item2));

                        // This task is not awaited, so the cache is cleared and refilled while the
                        // callbacks run and after this method returns.
                        Task.Run(() => { GetLastRevisions(vcsProject, statuses, lastRevisionsCache); });

                        foreach (var kv in statuses)
                        {
                            statusCallback(kv.Key, kv.Value);
                        }

                        NGitFileStatus ret;
                        // filename may not match any dictionary key exactly. Its status is then
                        // read directly, and that fallback carries no server flags.
                        if (!statuses.TryGetValue(filename, out ret))
                        {
                            var gitstatus = repository.RetrieveStatus(filename);
                            ret = MapStatus(gitstatus);
                        }

                        return ret;
                    }
                    catch (Exception exception)
                    {
                        EDP.Analytics.TrackFeatureException("Project", "VCS.Git.GetStatus.Fail", exception);
                        throw;
                    }
                }, NGitFileStatus.NotTracked);
        }

        /// <summary>
        /// Status of a single file, fetching first unless the 30-second window is still open and
        /// forceFetch is false.
        /// </summary>
        public NGitFileStatus GetStatus(string filename, IVcsProject vcsProject, bool forceFetch)
        {
            return gitServiceHelpers.SafeExecuteOnRepository(filename,
                repository => { return GetFileStatus(repository, vcsProject, filename, true, forceFetch); },
                NGitFileStatus.NotTracked);
        }

        /// <summary>
        /// No fetch and no project. Server flags still come from tracking data fetched earlier.
        /// </summary>
        public NGitFileStatus GetLocalStatus(string filename)
        {
            return gitServiceHelpers.SafeExecuteOnRepository(filename,
                repository => { return GetFileStatus(repository, null, filename, false, false); }, NGitFileStatus.NotTracked);
        }

        /// <summary>
        /// Same merge as the bulk method but for one path: MapStatus of the file, OR-ed with a
        /// server entry for that path, or with ServerNew when the head tracks nothing but has
        /// commits. Errors go to analytics and are rethrown.
        /// </summary>
        private NGitFileStatus GetFileStatus(Repository repository, IVcsProject vcsProject, string filename,
            bool performFetch, bool forceFetch)
        {
            try
            {
                if (performFetch && vcsProject != null)
                {
                    FetchData(repository, vcsProject, forceFetch);
                }

                if (Directory.Exists(filename))
                {
                    return NGitFileStatus.Committed;
                }

                var status = repository.RetrieveStatus(filename);
                var vcsStatus = MapStatus(status);

                var commonAncestor = repository.Head.TrackingDetails.CommonAncestor;
                if (repository.Head.IsTracking && commonAncestor != null)
                {
                    // Both diffs are limited to this path, so serverStatus holds at most one entry
                    // from each. When both report the path, only the first, from the head's diff
                    // (ServerNew), is merged.
                    var serverStatus = GetServerStatus(repository, commonAncestor, new[] { filename }).ToList();

                    if (serverStatus.Any())
                    {
                        vcsStatus |= serverStatus[0].Item2;
                    }
                }
                else if (repository.Head.Commits.Any())
                {
                    vcsStatus |= NGitFileStatus.ServerNew;
                }

                return vcsStatus;
            }
            catch (Exception exception)
            {
                EDP.Analytics.TrackFeatureException("Project", "VCS.Git.GetStatus.Fail", exception);
                throw;
            }
        }

        /// <summary>
        /// Diffs the common ancestor against HEAD and against the tracked branch tip, optionally
        /// limited to paths. Paths changed on the HEAD side are labelled ServerNew. Paths changed
        /// on the tracked side are labelled ServerModified, unless their new blob id already
        /// matches an index entry. The head must have a tracked branch with a tip.
        /// </summary>
        private IEnumerable<Tuple<string, NGitFileStatus>> GetServerStatus(Repository repository,
            Commit commonAncestor,
            string[] paths = null)
        {
            var changes = repository.Diff.Compare<TreeChanges>(
                commonAncestor.Tree,
                repository.Head.Tip.Tree,
                paths);

            var trackingBranchChanges = repository.Diff.Compare<TreeChanges>(
                commonAncestor.Tree,
                repository.Head.TrackedBranch.Tip.Tree,
                paths);

            var pathes = changes.Where(changes1 => changes1.Status != ChangeKind.Unmodified).ToList();

            // For each tracked-side change, the whole index is scanned for an entry with the same
            // blob id.
            var serverNew = trackingBranchChanges.Where(changes2 => changes2.Status != ChangeKind.Unmodified)
                .Where(s => repository.Index.All(entry => entry.Id != s.Oid));

            return pathes.Select(changes1 => Tuple.Create(changes1.Path, NGitFileStatus.ServerNew))
                .Concat(serverNew.Select(changes2 => Tuple.Create(changes2.Path, NGitFileStatus.ServerModified)));
        }

        /// <summary>
        /// Reports whether localPath already belongs to a repository and whether a clone or import
        /// may go ahead there. With no repository: success and alreadyExist false. When Discover
        /// returns localPath itself: success if it has no remote or its first remote equals
        /// remoteAddress (ignoring case), and an error naming the folder otherwise. When localPath
        /// sits inside another repository, the user decides, and a yes resets alreadyExist so the
        /// caller creates a nested repository.
        /// </summary>
        private GitOperationResult CheckForExistenceRepository(string localPath, string remoteAddress, out bool alreadyExist)
        {
            var url = gitServiceHelpers.Discover(localPath);
            alreadyExist = !string.IsNullOrEmpty(url);
            if (!alreadyExist)
            {
                return GitOperationResult.Success;
            }

            if (string.Equals(url, localPath, StringComparison.OrdinalIgnoreCase))
            {
                using (var repository = new Repository(url))
                {
                    using (var info = GetRepositoryInfo(repository))
                    {
                        if (info == null || string.Equals(info.Url, remoteAddress, StringComparison.OrdinalIgnoreCase))
                        {
                            return GitOperationResult.Success;
                        }

                        return new GitOperationResult(string.Format(Resources.Git_AnotherRepositoryInFolder, localPath));
                    }
                }
            }

            if (uiFactory.ConfirmYesNo(Resources.Git_RepositoryInsideTheParentRepository))
            {
                alreadyExist = false;
                return GitOperationResult.Success;
            }

            return new GitOperationResult(Resources.Git_RepositoryNotEmpty);
        }

        /// <summary>
        /// Overload for callers that only need the verdict.
        /// </summary>
        private GitOperationResult CheckForExistenceRepository(string localPath, string remoteAddress)
        {
            bool alreadyExist;
            return CheckForExistenceRepository(localPath, remoteAddress, out alreadyExist);
        }

        /// <summary>
        /// Puts projectFolder under Git against remotePath. It creates a repository when none
        /// exists and adds origin when there is no remote. For a new repository it also fetches and
        /// checks out the remote's branch before staging stageFiles. An existing repository keeps
        /// its branch and only gets the files staged. Nothing is committed here.
        /// </summary>
        public GitOperationResult ImportFiles(string remotePath, string projectFolder,
            ICollection<string> stageFiles)
        {
            bool alreadyExist;
            var initialResult = CheckForExistenceRepository(projectFolder, remotePath, out alreadyExist);
            if (!initialResult.IsSuccess)
            {
                return initialResult;
            }

            if (!alreadyExist)
            {
                Repository.Init(projectFolder);
            }

            using (var repository = new Repository(projectFolder))
            {
                AddOrigin(remotePath, repository);

                return gitServiceHelpers.SafeExecuteWithRetry(remotePath, () =>
                {
                    using (var dialog = uiFactory.CreateProgressDialog())
                    {
                        dialog.Title = Resources.Git_ProgressDialogTitle;
                        dialog.Show();
                        var libGitProgressMonitor = new CloneProgressMonitor(dialog.ViewModel);

                        if (!alreadyExist)
                        {
                            InitRepo(repository, libGitProgressMonitor);
                        }

                        Commands.Stage(repository, stageFiles);
                        return GitOperationResult.Success;
                    }
                }, credentialsProvider);
            }
        }

        /// <summary>
        /// Fetches the new remote, then picks the remote branch whose upstream matches HEAD, or
        /// else the first remote branch. It creates a local branch named after that branch's last
        /// path segment, makes it track the remote branch and checks it out. Example:
        /// origin/feature/board gives a local branch "board". With no remote branches nothing is
        /// checked out.
        /// </summary>
        private void InitRepo(Repository repository, CloneProgressMonitor progressMonitor)
        {
            // fetch all remote branches
            Fetch(repository, progressMonitor, null);

            var remoteBranches = repository.Branches.Where(branch => branch.IsRemote).ToList();
            var remoteBranch = remoteBranches.FirstOrDefault(branch => branch.UpstreamBranchCanonicalName == repository.Head.CanonicalName) ?? remoteBranches.FirstOrDefault();
            if (remoteBranch != null)
            {
                var branchToCheckout = remoteBranch.FriendlyName.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Last();
                var localBranch = repository.CreateBranch(branchToCheckout, remoteBranch.Tip);
                repository.Branches.Update(localBranch, b => b.TrackedBranch = remoteBranch.CanonicalName);
                Commands.Checkout(repository, localBranch, new CheckoutOptions
                {
                    OnCheckoutProgress = progressMonitor.OnCheckoutProgress
                });
            }
        }

        /// <summary>
        /// Fetches the remote returned by GetDefaultRemote with its configured refspecs (an empty
        /// refspec list). lastFetch is set first, so a failed fetch still restarts the 30-second
        /// window. Without such a remote, nothing is fetched.
        /// </summary>
        private void Fetch(Repository repository, CloneProgressMonitor progressMonitor, IVcsProject vcsProject)
        {
            lastFetch = DateTimeOffset.UtcNow;
            using (var remote = repository.GetDefaultRemote())
            {
                if (remote != null)
                {
                    Commands.Fetch(repository, remote.Name, new string[0],
                        FetchOptions(progressMonitor, vcsProject), null);
                }
            }
        }

        /// <summary>
        /// The first configured remote, or null. Callers dispose it.
        /// </summary>
        private Remote GetRepositoryInfo(Repository repository)
        {
            return repository.Network.Remotes.FirstOrDefault();
        }

        /// <summary>
        /// Adds origin only when the repository has no remote at all. An existing remote is left
        /// alone whatever its name or URL.
        /// </summary>
        private void AddOrigin(string remotePath, Repository repository)
        {
            using (var remote = GetRepositoryInfo(repository))
            {
                if (remote == null)
                {
                    repository.Network.Remotes.Add("origin", remotePath);
                }
            }
        }
        /// <summary>
        /// Creates a repository at the configured location and records one commit with initComment,
        /// with nothing staged beforehand. No remote is set and no dialog is shown.
        /// </summary>
        public GitOperationResult CreateSilently(RepositorySettings settings, string initComment,
            UserIdentity userIdentity)
        {
            Repository.Init(settings.RepositoryLocation);

            using (var repository = new Repository(settings.RepositoryLocation))
            {
                var signature = GetSignature(userIdentity, repository);
                repository.Commit(initComment, signature, signature);
            }


            return GitOperationResult.Success;
        }

        /// <summary>
        /// Adds the full working-copy path of each file entry in the folder's tree, skipping
        /// subfolders and other non-file entries. Nothing is added when GetFolderTree finds no
        /// tree.
        /// </summary>
        public void GetFileList(string localFolderFullPath, IVcsFileNames fileNames)
        {
            gitServiceHelpers.SafeExecuteOnRepository(localFolderFullPath, repository =>
            {
                Tree tree;
                if (!GetFolderTree(localFolderFullPath, repository, out tree))
                {
                    return;
                }

                foreach (var entry in
                    tree.Where(entry => entry.TargetType == TreeEntryTargetType.Blob))
                {
                    var filePath = System.IO.Path.Combine(repository.Info.WorkingDirectory, entry.Path);
                    fileNames.Add(filePath);
                }
            });
        }

        /// <summary>
        /// URL of the first remote of the repository holding fullPath, or null when there is no
        /// repository or no remote.
        /// </summary>
        public string GetAddressByPath(string fullPath)
        {
            var url = gitServiceHelpers.Discover(fullPath);

            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            using (var repository = new Repository(url))
            {
                using (var remote = GetRepositoryInfo(repository))
                {
                    return remote?.Url;
                }
            }
        }

        /// <summary>
        /// Turns an absolute path into the repository-relative form Git uses. Example: with
        /// repository path C:\work\repo, C:\work\repo\src\a.txt gives "src/a.txt" and the root
        /// itself gives ".". A path outside the repository comes back as given, with separators
        /// switched to '/'. With no repository the result is an empty string.
        /// </summary>
        public string GetLocationInRepository(string fullPath)
        {
            var repoPath = gitServiceHelpers.Discover(fullPath);
            if (string.IsNullOrEmpty(repoPath))
            {
                return String.Empty;
            }

            string localPath;
            var absoluteFilePath = Path.GetFullPath(fullPath);
            var absoluteRepoPath = Path.GetFullPath(repoPath);
            if (absoluteFilePath.StartsWith(absoluteRepoPath))
            {
                if (absoluteFilePath.Length > absoluteRepoPath.Length)
                {
                    localPath = absoluteFilePath.Substring(absoluteRepoPath.Length + 1);
                }
                else
                {
                    return ".";
                }
            }
            else
            {
                localPath = fullPath;
            }

            return localPath.Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        /// <summary>
        /// Forces a fetch of the repository holding path. It returns false only for an empty path
        /// or a null project. True does not mean the fetch worked, because FetchData logs and
        /// swallows errors.
        /// </summary>
        public bool Fetch(string path, DXP.IVcsProject vcsProject)
        {
            if (String.IsNullOrEmpty(path)
                || vcsProject == null)
            {
                return false;
            }

            gitServiceHelpers.SafeExecuteOnRepository(path, repository => { FetchData(repository, vcsProject, true); });
            return true;
        }

        /// <summary>
        /// Lists the file's history via FileHistory, optionally after a forced fetch. Each entry is
        /// copied into VcsRevisionInfo with an empty final field.
        /// </summary>
        public IVcsRevisions GetRevisions(string fileName, IVcsProject vcsProject, bool fetchData)
        {
            var result = new VCSRevisions();
            gitServiceHelpers.SafeExecuteOnRepository(fileName, repository =>
            {
                if (fetchData)
                {
                    FetchData(repository, vcsProject, true);
                }

                var pathToFileInRepository = GetLocationInRepository(fileName);
                var fileHistory = new FileHistory(repository, pathToFileInRepository, true);
                foreach (RevisionInfo r in fileHistory)
                {
                    var vcsRevisionInfo = new VcsRevisionInfo(r.Revision, r.UserName, r.Comment, r.DateTime,
                        r.CheckedOut, String.Empty);

                    result.Add(vcsRevisionInfo);
                }
            });

            return result;
        }
        /// <summary>
        /// Full paths of the project file and each of its logical documents, or null when there is
        /// no project. GetLastRevisions calls it on the main thread.
        /// </summary>
        private string[] GetDxpProjectFiles(IVcsProject vcsProject)
        {
            var dxpProject = vcsProject.GetProject();
            if (dxpProject == null)
            {
                return null;
            }

            var names = new List<string> { dxpProject.DM_ProjectFullPath() };
            for (int i = 0, projectFilesCount = dxpProject.DM_LogicalDocumentCount(); i < projectFilesCount; i++)
            {
                var doc = dxpProject.DM_LogicalDocuments(i);
                names.Add(doc.DM_FullPath());
            }

            return names.ToArray();
        }

        /// <summary>
        /// Rebuilds lastRevisionsCache. It is cleared first and the project file list is read on
        /// the main thread. Then, for each file in parallel, the newest local commit and the newest
        /// remote-branch commit that touch it are looked up. Both commit lists are sorted newest
        /// first by author time before the search.
        /// </summary>
        private void GetLastRevisions(IVcsProject vcsProject,
            Dictionary<string, NGitFileStatus> statuses, ILastRevisionsCache lastRevisionsCache)
        {
            lastRevisionsCache.Clear();
            var projectFiles = MainThreadHelper.Invoke(() => GetDxpProjectFiles(vcsProject));

            if (projectFiles == null || !projectFiles.Any())
            {
                return;
            }

            gitServiceHelpers.SafeExecuteOnRepository(vcsProject.GetLocalProj(), repository =>
            {
                var localCommits = repository.Commits.OrderByDescending(c => c.Author.When).ToArray();
                var remoteCommits = repository.GetRemoteBranch()?.Commits?.OrderByDescending(c => c.Author.When).ToArray();

                Parallel.ForEach(projectFiles, file =>
                {
                    var pathInRepository = GetLocationInRepository(file);

                    var lastRevisionsInfo = new LastRevisionsInfo
                    {
                        FileName = file,
                        LastLocalRevision = ToVcsRevisionInfo(FileHistory.FindFirstRevisionInSequence(localCommits, pathInRepository, true)),
                        LastRemoteRevision = ToVcsRevisionInfo(FileHistory.FindFirstRevisionInSequence(remoteCommits, pathInRepository, false))
                    };

                    // AddOrUpdate is called from several Parallel.ForEach threads at once.
                    lastRevisionsCache.AddOrUpdate(lastRevisionsInfo);
                });
            });
        }

        /// <summary>
        /// All files are staged in the repository found from the first path. An empty list returns
        /// a failure result with the nothing-to-stage message.
        /// </summary>
        public GitOperationResult Stage(IVcsFileNames fileNames)
        {
            var filesToStage = fileNames.ToList();
            if (!filesToStage.Any())
            {
                // nothing to do
                return new GitOperationResult(Resources.Git_ThereIsNothingToStage);
            }
            return gitServiceHelpers.SafeExecuteOnRepository(filesToStage.FirstOrDefault(), repository =>
            {
                Commands.Stage(repository, filesToStage);
                return GitOperationResult.Success;
            });
        }

        /// <summary>
        /// Same as Stage in reverse, reusing the nothing-to-stage message for an empty list.
        /// </summary>
        public GitOperationResult Unstage(IVcsFileNames fileNames)
        {
            var filesToStage = fileNames.ToList();
            if (!filesToStage.Any())
            {
                // nothing to do
                return new GitOperationResult(Resources.Git_ThereIsNothingToStage);
            }
            return gitServiceHelpers.SafeExecuteOnRepository(filesToStage.FirstOrDefault(), repository =>
            {
                Commands.Unstage(repository, filesToStage);
                return GitOperationResult.Success;
            });
        }

        /// <summary>
        /// Commits exactly the given files while keeping other staged work staged. Staged files
        /// that are not selected are unstaged, the selected files are staged, the commit is made,
        /// and the others are staged again. Example: with a.txt and b.txt staged, committing
        /// [b.txt, c.txt] unstages a.txt, stages b.txt and c.txt, commits, then stages a.txt again.
        /// An empty list commits whatever is already staged, and empty commits are allowed.
        /// </summary>
        public GitOperationResult Commit(string localDirectory, IVcsFileNames fileNames, string comment, UserIdentity userIdentity, IVcsProject vcsProject)
        {
            var filesToCommit = fileNames.ToList();
            var set = new HashSet<string>(filesToCommit);
            return gitServiceHelpers.SafeExecuteOnRepository(localDirectory, repository =>
            {
                try
                {
                    GitOperationResult operationResult;
                    bool resolveByUser;
                    if (CheckConflicts(repository, out operationResult, out resolveByUser))
                    {
                        return operationResult;
                    }

                    List<string> stagedFiles = new List<string>();
                    if (filesToCommit.Any())
                    {
                        stagedFiles =
                            repository.RetrieveStatus().Staged.Select(entry => entry.FilePath)
                                .Where(entry => !set.Contains(entry)).ToList();
                        if (stagedFiles.Any())
                        {
                            Commands.Unstage(repository, stagedFiles);
                        }

                        List<string> fileForStage = new List<string>();
                        foreach (var file in filesToCommit)
                        {
                            // Files whose status is exactly ServerDeleted are not staged.
                            // GetStatus here does not force a fetch.
                            var fileStatus = GetStatus(file, vcsProject, false);
                            if (fileStatus != NGitFileStatus.ServerDeleted)
                            {
                                fileForStage.Add(file);
                            }
                        }

                        if (fileForStage.Any())
                        {
                            Commands.Stage(repository, fileForStage);
                        }
                    }

                    var signature = GetSignature(userIdentity, repository);
                    repository.Commit(comment, signature, signature,
                        new CommitOptions {AllowEmptyCommit = true});
                    if (stagedFiles.Any())
                    {
                        Commands.Stage(repository, stagedFiles);
                    }

                    return GitOperationResult.Success;
                }
                catch (Exception exception)
                {
                    EDP.Analytics.TrackFeatureException("Project", "VCS.Git.Commit.Fail", exception);
                    throw;
                }
            });
        }

        /// <summary>
        /// Like Commit but with a separate author. The author string is used as both the author's
        /// name and e-mail. commitTime is read as DateTime ticks of unspecified kind, which
        /// DateTimeOffset treats as local time. The committer still comes from GetSignature.
        /// Failures here are not sent to analytics.
        /// </summary>
        public GitOperationResult CommitEx(string localDirectory, IVcsFileNames fileNames, long commitTime,
            string author, string comment, UserIdentity userIdentity, IVcsProject vcsProject)
        {
            var filesToCommit = fileNames.ToList();
            var set = new HashSet<string>(filesToCommit);
            return gitServiceHelpers.SafeExecuteOnRepository(localDirectory, repository =>
            {
                GitOperationResult operationResult;
                bool resolveByUser;
                if (CheckConflicts(repository, out operationResult, out resolveByUser))
                {
                    return operationResult;
                }

                List<string> stagedFiles = new List<string>();
                if (filesToCommit.Any())
                {
                    stagedFiles =
                        repository.RetrieveStatus().Staged.Select(entry => entry.FilePath)
                            .Where(entry => !set.Contains(entry)).ToList();
                    if (stagedFiles.Any())
                    {
                        Commands.Unstage(repository, stagedFiles);
                    }

                    List<string> fileForStage = new List<string>();
                    foreach (var file in filesToCommit)
                    {
                        var fileStatus = GetStatus(file, vcsProject, false);
                        if (fileStatus != NGitFileStatus.ServerDeleted)
                        {
                            fileForStage.Add(file);
                        }
                    }

                    if (fileForStage.Any())
                    {
                        Commands.Stage(repository, fileForStage);
                    }
                }

                // new DateTime(long) reads commitTime as 100-nanosecond ticks.
                var dateTime = new DateTimeOffset(new DateTime(commitTime));
                var signature = new LibGit2Sharp.Signature(author, author, dateTime);
                var committerSignature = GetSignature(userIdentity, repository);
                repository.Commit(comment, signature, committerSignature,
                    new CommitOptions { AllowEmptyCommit = true });
                if (stagedFiles.Any())
                {
                    Commands.Stage(repository, stagedFiles);
                }

                return GitOperationResult.Success;
            });
        }

        /// <summary>
        /// Lists the remote's references once with read credentials. Any exception from that call
        /// becomes a failure result carrying the exception.
        /// </summary>
        public GitOperationResult TestConnection(string repositoryAddress, IVcsProject vcsProject = null)
        {
            try
            {
                Repository.ListRemoteReferences(repositoryAddress,
                    credentialsProvider.GetCredentialsProvider(CreateAuthOptions(vcsProject, AccessRight.Read)),
                    new ProxyOptions { CertificateCheck = CertificateCheck });

                return GitOperationResult.Success;
            }
            catch (Exception exception)
            {
                return new GitOperationResult(exception);
            }
        }

        /// <summary>
        /// Same probe run through SafeExecuteWithRetry, passing silentMode and the project to that
        /// helper.
        /// </summary>
        public GitOperationResult TestConnectionWithRetry(string repositoryAddress, bool silentMode,
            IVcsProject vcsProject = null)
        {
            return gitServiceHelpers.SafeExecuteWithRetry(repositoryAddress,
                () =>
                {
                    Repository.ListRemoteReferences(repositoryAddress,
                         credentialsProvider.GetCredentialsProvider(CreateAuthOptions(vcsProject, AccessRight.Read)),
                         new ProxyOptions { CertificateCheck = CertificateCheck });

                    return GitOperationResult.Success;
                }, credentialsProvider, silentMode, vcsProject);
        }

        /// <summary>
        /// AheadBy is null when the branch tracks nothing; then every commit reachable from the
        /// branch is counted. 0 is the fallback.
        /// </summary>
        public int GetAheadCountOfActiveBranch(string repositoryAddress) =>
            gitServiceHelpers.SafeExecuteOnRepository(repositoryAddress, repository =>
            {
                var branch = repository.Head;
                return branch.TrackingDetails.AheadBy ?? branch.Commits.Count();
            }, 0);

        /// <summary>
        /// BehindBy is null when the branch tracks nothing, and that is reported as 0.
        /// </summary>
        public int GetBehindCountOfActiveBranch(string repositoryAddress) =>
            gitServiceHelpers.SafeExecuteOnRepository(repositoryAddress,
                repo => repo.Head.TrackingDetails.BehindBy ?? 0, 0);

        /// <summary>
        /// Removes the files from the index, and from disk too when removeFromWorkingDirectory is
        /// true. An empty list succeeds without opening a repository.
        /// </summary>
        public GitOperationResult Remove(IVcsFileNames fileNames, bool removeFromWorkingDirectory)
        {
            var fileList = fileNames.ToList();
            if (fileList.Count == 0)
            {
                return GitOperationResult.Success;
            }

            return gitServiceHelpers.SafeExecuteOnRepository(fileList.First(),
                repository =>
                {
                    Commands.Remove(repository, fileList, removeFromWorkingDirectory, null);
                    return GitOperationResult.Success;
                });
        }

        /// <summary>
        /// Restores files to their HEAD content. Files staged as renames are first moved back to
        /// their old name in the same folder, so the old path is what gets checked out. Then every
        /// file is unstaged and force-checked-out from the HEAD commit. revertedFileNames receives
        /// the paths actually restored, and an empty input returns the input list itself. If HEAD
        /// has no commit, nothing is checked out.
        /// </summary>
        public GitOperationResult Revert(IVcsFileNames fileNames, out IVcsFileNames revertedFileNames)
        {
            var filesToRevert = fileNames.ToList();
            var revertedFiles = new List<string>();
            revertedFileNames = vcsFileNamesFactory.GetEmptyList();
            if (!filesToRevert.Any())
            {
                revertedFileNames = fileNames;
                return GitOperationResult.Success;
            }

            var result = gitServiceHelpers.SafeExecuteOnRepository(filesToRevert.First(),
                repository =>
                {
                    var status = repository.RetrieveStatus(new StatusOptions
                    {
                        DetectRenamesInWorkDir = true,
                        DetectRenamesInIndex = true
                    });


                    foreach (var file in filesToRevert)
                    {
                        var revertedFile = file;
                        var gitFilePath = file.ToUnixPathSeparator();
                        // The status path is repository-relative and the file path absolute. So a
                        // match is a rename entry whose path occurs in the file path after its
                        // first character, ignoring case; e.g. "src/b.txt" inside
                        // "C:/repo/src/b.txt".
                        var localStatus = status.RenamedInIndex?.FirstOrDefault(e => gitFilePath.IndexOf(e.FilePath, 0, StringComparison.OrdinalIgnoreCase) > 0);
                        if (localStatus != null)
                        {
                            var oldFileName = Path.GetFileName(localStatus.HeadToIndexRenameDetails.OldFilePath.ToWindowsPathSeparator());
                            var directory = Path.GetDirectoryName(file);
                            if (!string.IsNullOrEmpty(directory))
                            {
                                var unstagePath = Path.Combine(directory, oldFileName);
                                // Rename then moves the file on disk and swaps its index entry
                                // from the current name to the old one.
                                Commands.Unstage(repository, revertedFile);
                                Rename(file, unstagePath);
                                revertedFile = unstagePath;
                            }
                        }

                        revertedFiles.Add(revertedFile);
                    }

                    // Unstage files first
                    Commands.Unstage(repository, revertedFiles);

                    // Force overwrites local modifications in these paths with the HEAD content.
                    var options = new CheckoutOptions
                    {
                        CheckoutModifiers = CheckoutModifiers.Force
                    };

                    var sha = repository?.Head?.Tip?.Sha;
                    if (!string.IsNullOrEmpty(sha))
                    {
                        repository.CheckoutPaths(sha, revertedFiles, options);
                    }

                    return GitOperationResult.Success;
                });
            revertedFileNames.AddRange(revertedFiles);
            return result;
        }

        /// <summary>
        /// Writes a zip of the HEAD commit's tree to path, replacing any existing file. Uncommitted
        /// changes are not included.
        /// </summary>
        public GitOperationResult Export(string path, string localDirectory)
        {
            return gitServiceHelpers.SafeExecuteOnRepository(localDirectory,
                repository =>
                {
                    using (var archiveStream = new FileStream(path, FileMode.Create))
                    {
                        using (var zipArchiver = new ZipArchiver(archiveStream))
                        {
                            repository.ObjectDatabase.Archive(repository.Head.Tip, zipArchiver);
                        }
                    }

                    return GitOperationResult.Success;
                });
        }

        /// <summary>
        /// Hard-resets the repository found from the first folder to HEAD. This discards staged and
        /// unstaged changes to tracked files across the whole repository and leaves untracked
        /// files. Only the first folder is read.
        /// </summary>
        public GitOperationResult CleanUp(IVcsFileNames folders)
        {
            if (folders == null || folders.GetCount() == 0)
            {
                return GitOperationResult.Success;
            }

            string repositoryLocalPath = folders.GetItems(0);
            return gitServiceHelpers.SafeExecuteOnRepository(repositoryLocalPath,
                repository =>
                {
                    repository.Reset(ResetMode.Hard);
                    return GitOperationResult.Success;
                });
        }

        /// <summary>
        /// Saves the file's content at revision into revisionFileName. If the file was not at its
        /// current path in that commit, blame of the current file supplies the earlier paths its
        /// lines came from, and each is tried in turn. The content is copied raw from the blob,
        /// without the checkout filters ResolveConflict applies. It fails with a message when the
        /// commit or entry is missing or the entry is not a file.
        /// </summary>
        public GitOperationResult ExtractRevision(string fileName, string revision, string revisionFileName)
        {
            return gitServiceHelpers.SafeExecuteOnRepository(fileName,
                repository =>
                {
                    var commit = repository.Lookup<Commit>(revision);
                    if (commit == null)
                    {
                        return
                            new GitOperationResult(string.Format(Resources.Git_RevisionOfFileDoesntExist, revision,
                                revisionFileName));
                    }

                    var locationInRepository = GetLocationInRepository(fileName);
                    var entry = commit[locationInRepository];
                    if (entry == null)
                    {
                        var blame = repository.Blame(locationInRepository);
                        var pathHistory = blame.Select(b => b.InitialPath).Distinct();
                        foreach (var oldPath in pathHistory)
                        {
                            entry = commit[oldPath];
                            if (entry != null)
                                break;
                        }
                    }

                    if (entry == null)
                    {
                        return
                            new GitOperationResult(string.Format(Resources.Git_FailedToTrackFile, locationInRepository,
                                revision));
                    }

                    if (entry.TargetType == TreeEntryTargetType.Blob)
                    {
                        var blob = (Blob)entry.Target;
                        using (Stream output = File.Create(revisionFileName))
                        using (Stream input = blob.GetContentStream())
                        {
                            input.CopyTo(output);
                        }

                        return GitOperationResult.Success;
                    }
                    else
                    {
                        return new GitOperationResult(Resources.Git_FailedToSaveRevisionFile);
                    }
                });
        }

        /// <summary>
        /// Checks out every path under the folder at revision without moving HEAD. Local changes
        /// are overwritten only when forceOverwriteLocalChanges is true.
        /// </summary>
        public GitOperationResult CheckoutRevision(string repositoryLocalPath, string revision,
            bool forceOverwriteLocalChanges)
        {
            return gitServiceHelpers.SafeExecuteOnRepository(repositoryLocalPath,
                repository =>
                {
                    using (var progressDialogCheckout = uiFactory.CreateProgressDialog())
                    {
                        progressDialogCheckout.Title = Resources.Git_ProgressDialogTitle;
                        progressDialogCheckout.Show();
                        var libGitProgressMonitor = new CloneProgressMonitor(progressDialogCheckout.ViewModel);

                        var options = new CheckoutOptions
                        {
                            CheckoutModifiers = forceOverwriteLocalChanges
                                ? CheckoutModifiers.Force
                                : CheckoutModifiers.None,
                            OnCheckoutProgress = libGitProgressMonitor.OnCheckoutProgress
                        };

                        repository.CheckoutPaths(revision,
                            new[] { fileSystemService.EnsureEndsWithSlash(repositoryLocalPath) },
                            options);
                    }

                    return GitOperationResult.Success;
                });
        }

        /// <summary>
        /// A rooted path is checked locally with Discover. Anything else is treated as a remote
        /// address and probed with a non-silent connection test.
        /// </summary>
        public bool CheckRepository(string repositoryAddress)
        {
            bool isLocal = Path.IsPathRooted(repositoryAddress);
            return isLocal
                ? !string.IsNullOrEmpty(gitServiceHelpers.Discover(repositoryAddress))
                : TestConnectionWithRetry(repositoryAddress, false).IsSuccess;
        }

        /// <summary>
        /// Lists files whose status is exactly Ignored, recursing into ignored folders, each joined
        /// to the discovered repository path. Returns an empty array when no repository is found.
        /// </summary>
        public string[] GetIgnoredFiles(string path)
        {
            var gitPath = gitServiceHelpers.Discover(path);
            string[] ignoredFiles;
            if (!string.IsNullOrEmpty(gitPath))
            {
                using (var repository = new Repository(gitPath))
                {
                    var status = repository.RetrieveStatus(new StatusOptions
                    {
                        IncludeIgnored = true,
                        DetectRenamesInIndex = true,
                        IncludeUnaltered = true,
                        RecurseIgnoredDirs = true
                    });

                    ignoredFiles = status.Where(s => s.State == FileStatus.Ignored)
                        .Select(s => System.IO.Path.Combine(gitPath, s.FilePath)).ToArray();
                }
            }
            else
            {
                return new string[] { };
            }

            return ignoredFiles;
        }

        /// <summary>
        /// A throttled, serialised fetch. Unforced calls within repositoryStatusAliveTime of
        /// lastFetch return at once; e.g. after a fetch at t=0 s, an unforced call at t=20 s is
        /// skipped and one at t=31 s fetches. Errors, including network failures, are logged and
        /// swallowed.
        /// </summary>
        private void FetchData(Repository repository, IVcsProject vcsProject, bool force)
        {
            if (!force && DateTimeOffset.UtcNow - lastFetch < repositoryStatusAliveTime)
            {
                return;
            }

            try
            {
                // WaitOne(0) takes the mutex only if it is free, without blocking. A caller that
                // had to wait gets it only after the running fetch ends, then releases it without
                // fetching, even when that fetch was for another repository.
                var first = locker.WaitOne(0);
                if (!first)
                {
                    locker.WaitOne();
                }

                try
                {
                    if (first)
                    {
                        Fetch(repository, new CloneProgressMonitor(new UI.ViewModels.ProgressMonitorViewModel()),
                            vcsProject);
                    }
                }
                finally
                {
                    locker.ReleaseMutex();
                }
            }
            catch (Exception exception)
            {
                logger?.Error(exception.ToString());
            }
        }

        /// <summary>
        /// Settles one conflict by writing the chosen side's blob into the working file and staging
        /// it. If the chosen side is missing, meaning the file was deleted there, the other side's
        /// path is removed from disk and index instead. A conflict deleted on both sides removes
        /// the ancestor path and ignores the state. Otherwise any state except UseServer or UseMe
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private void ResolveConflict(Repository repository, Conflict conflict, ConflictState state)
        {
            Blob sourceBlob = null;
            string fileToStage = null;
            bool remove = false;

            if (conflict.Ours == null && conflict.Theirs == null)
            {
                fileToStage = conflict.Ancestor?.Path;
                remove = true;
            }
            else
            {
                switch (state)
                {
                    case ConflictState.UseServer:
                        {
                            if (conflict.Theirs != null)
                            {
                                fileToStage = conflict.Theirs.Path;
                                sourceBlob = repository.Lookup<Blob>(conflict.Theirs.Id);
                            }
                            else
                            {
                                fileToStage = conflict.Ours.Path;
                                remove = true;
                            }

                            break;
                        }

                    case ConflictState.UseMe:
                        {
                            if (conflict.Ours != null)
                            {
                                fileToStage = conflict.Ours.Path;
                                sourceBlob = repository.Lookup<Blob>(conflict.Ours.Id);
                            }
                            else
                            {
                                fileToStage = conflict.Theirs.Path;
                                remove = true;
                            }

                            break;
                        }

                    default:
                        throw new ArgumentOutOfRangeException(nameof(state), state, null);
                }

                if (sourceBlob != null)
                {
                    // FilteringOptions with the path applies the checkout filters configured for
                    // that file, such as line-ending conversion.
                    var stream = sourceBlob.GetContentStream(new FilteringOptions(fileToStage));
                    using (var outputStream =
                        File.Create(Path.Combine(repository.Info.WorkingDirectory, fileToStage)))
                    {
                        stream.CopyTo(outputStream);
                    }
                }
            }

            if (remove)
            {
                Commands.Remove(repository, fileToStage, true);
            }

            // Staging after the write records the chosen content and clears the conflict; after a
            // removal it records the deletion.
            if (!string.IsNullOrEmpty(fileToStage))
            {
                Commands.Stage(repository, fileToStage);
            }
        }

        /// <summary>
        /// Resolves conflicts in favour of the working copy of the first listed file, as part of a
        /// full pull. Existing conflicts go to the user and local work is stashed. The tracked
        /// branch is merged, the first file's merge conflict is resolved with UseMe, other
        /// conflicts are offered to the user, and the merge is committed. The stash is then
        /// reapplied with a second round of resolution. With no remote or no remote branch it
        /// returns success at once. The status of every listed file is refreshed at the end.
        /// </summary>
        public GitOperationResult ResolveUseWorking(IVcsFileNames fileNames, UserIdentity userIdentity, IVcsProject vcsProject)
        {
            var list = fileNames.ToList();
            if (list.Count == 0)
            {
                return GitOperationResult.Success;
            }

            var filePath = list.First();
            if (!string.IsNullOrEmpty(filePath))
            {
                return gitServiceHelpers.SafeExecuteWithRetry(filePath, (repo, remote) =>
                {
                    var branch = repo.Branches.FirstOrDefault(b => b.IsRemote);
                    string remoteCanonicalName = branch?.FriendlyName;

                    if (remote == null || string.IsNullOrEmpty(remoteCanonicalName))
                    {
                        return GitOperationResult.Success;
                    }

                    if (repo.Index.Conflicts.Any())
                    {
                        UserResolveConflicts(repo);
                    }

                    if (repo.Index.Conflicts.Any())
                    {
                        return new GitOperationResult("Canceled by user");
                    }

                    var signature = GetSignature(userIdentity, repo);
                    var stashMessage = MarkerAutoStashe + " \"" + repo.Head.FriendlyName + "\"" +
                                       " and " + "\"" + repo.Head.RemoteName + "/" +
                                       repo.Head.FriendlyName + "\"";
                    var stash = repo.Stashes.Add(signature, stashMessage,
                        StashModifiers.IncludeUntracked);


                    using (var dialog = uiFactory.CreateProgressDialog())
                    {
                        dialog.Title = Resources.Git_ProgressDialogTitle;
                        dialog.Show();

                        var libGitProgressMonitor = new CloneProgressMonitor(dialog.ViewModel);

                        Commands.Pull(repo, GetSignature(userIdentity, repo),
                            new PullOptions
                            {
                                FetchOptions = FetchOptions(libGitProgressMonitor, vcsProject),
                                MergeOptions = new MergeOptions
                                {
                                    OnCheckoutProgress = libGitProgressMonitor.OnCheckoutProgress,
                                    FastForwardStrategy = FastForwardStrategy.Default,
                                    FailOnConflict = false
                                }
                            });
                    }


                    if (repo.Index.Conflicts.Any())
                    {
                        // A conflict belongs to the file when its repository-relative ancestor
                        // path occurs inside filePath.
                        Conflict conflict = repo.Index.Conflicts.FirstOrDefault(c =>
                            c.Ancestor != null && filePath.Contains(c.Ancestor.Path));
                        if (conflict != null)
                        {
                            ResolveConflict(repo, conflict, ConflictState.UseMe);
                        }

                        if (repo.Index.Conflicts.Any())
                        {
                            // The three callbacks, in order: keep the local side for all, take the
                            // server side for all, decide per file.
                            uiFactory.AskMoreConflictResolveByUser(repo.Index.Conflicts.Count(), () =>
                            {
                                ResolveAllConflict(repo, ConflictState.UseMe);
                            }, () => { ResolveAllConflict(repo, ConflictState.UseServer); }, () =>
                            {
                                UserResolveConflicts(repo);
                            });
                        }
                        // Commits only when no conflicts remain. Otherwise the merge stays
                        // uncommitted, the stash below is not applied, and it remains in the list.
                        CommitMergedChanges(repo, userIdentity);
                    }

                    if (stash != null && !repo.Index.Conflicts.Any())
                    {
                        repo.Stashes.Apply(0);
                        if (repo.Index.Conflicts.FirstOrDefault(c =>
                            c.Ancestor != null && filePath.Contains(c.Ancestor.Path)) != null)
                        {
                            UserResolveConflicts(repo);
                        }

                        if (repo.Index.Conflicts.Any())
                        {
                            // After the stash is reapplied, theirs is the stashed local work, so
                            // the first two callbacks are swapped compared with the merge round.
                            // The first option still keeps local content, now by taking UseServer.
                            uiFactory.AskMoreConflictResolveByUser(repo.Index.Conflicts.Count(), () =>
                            {
                                ResolveAllConflict(repo, ConflictState.UseServer);
                            }, () => { ResolveAllConflict(repo, ConflictState.UseMe); }, () =>
                            {
                                UserResolveConflicts(repo);
                            });
                        }

                        // The marker check confirms an auto stash is still listed, since
                        // UserResolveConflicts may already have dropped it, before index 0 is
                        // removed.
                        if (stash != null && !repo.Index.Conflicts.Any() && GetIndexAutoStash(repo) > -1)
                        {
                            repo.Stashes.Remove(0);
                        }
                    }


                    foreach (var file in list)
                    {
                        // Refreshes the host's status for each listed file after the pull and
                        // resolution.
                        IVcsProjectHelper.GetStatusWithPrefetch(vcsProject, file, (IVcsBackgroundThread)null);
                    }
                    return GitOperationResult.Success;
                }, credentialsProvider, vcsProject);
            }

            return GitOperationResult.Success;
        }

        /// <summary>
        /// Records the merge commit, e.g. "Merge remote-tracking branch 'origin/main'", only when
        /// the index has no conflicts. With no tracked branch the quoted name is empty.
        /// </summary>
        private void CommitMergedChanges(Repository repo, UserIdentity userIdentity)
        {
            if (!repo.Index.Conflicts.Any())
            {
                var signature = GetSignature(userIdentity, repo);
                repo.Commit("Merge remote-tracking branch '" + repo.Head?.TrackedBranch?.FriendlyName + "'",
                    signature,
                    signature);
            }
        }

        /// <summary>
        /// Renames a file on disk and in the index. It fails when oldName is missing or newName
        /// exists, except that a case-only rename (see IsChangedFileNameCase) may point at the same
        /// file. Both paths are cut to repository-relative form by dropping the working-directory
        /// prefix. The old entry is removed before the move and the new one added after it, because
        /// adding reads the file from disk. The index is then written.
        /// </summary>
        public GitOperationResult Rename(string oldName, string newName)
        {
            if (!fileSystemService.IsFileExists(oldName))
            {
                return new GitOperationResult(Resources.Git_FileNotFound);
            }

            if (!IsChangedFileNameCase(oldName, newName) && fileSystemService.IsFileExists(newName))
            {
                return new GitOperationResult(Resources.Git_FileExists);
            }

            return gitServiceHelpers.SafeExecuteOnRepository(oldName,
                repository =>
                {
                    var workingDir = repository.Info.WorkingDirectory;
                    var oldRepoPathName = oldName.Substring(workingDir.Length).ToUnixPathSeparator();
                    var newRepoPathName = newName.Substring(workingDir.Length).ToUnixPathSeparator();
                    var index = repository.Index;
                    index.Remove(oldRepoPathName);
                    System.IO.File.Move(oldName, newName);
                    index.Add(newRepoPathName);
                    index.Write();
                    return GitOperationResult.Success;
                });
        }

        /// <summary>
        /// True only when the two full paths are equal ignoring case and their file names differ in
        /// case, e.g. ...\Board.txt and ...\board.txt. Identical paths or empty input give false.
        /// </summary>
        private bool IsChangedFileNameCase(string documentPath1, string documentPath2)
        {
            if (string.IsNullOrEmpty(documentPath1) || string.IsNullOrEmpty(documentPath2))
                return false;

            if (!documentPath1.Equals(documentPath2, StringComparison.OrdinalIgnoreCase))
                return false;

            string fileName1 = Path.GetFileName(documentPath1);
            string fileName2 = Path.GetFileName(documentPath2);
            if (string.IsNullOrEmpty(fileName1) || string.IsNullOrEmpty(fileName2))
                return false;

            // Check if file names are same except for case
            return fileName1.Equals(fileName2, StringComparison.OrdinalIgnoreCase) && !fileName1.Equals(fileName2);
        }

        /// <summary>
        /// Returns false with success when the index has no conflicts. Otherwise the user may
        /// resolve them, and resolveByUser tells whether they chose to. It returns true with an
        /// error result only if conflicts remain afterwards, including when the user declined.
        /// </summary>
        private bool CheckConflicts(Repository repo, out GitOperationResult result, out bool resolveByUser)
        {
            resolveByUser = false;
            result = GitOperationResult.Success;
            if (repo.Index.Conflicts.Any())
            {
                if (uiFactory.AskConflictResolveByUser(repo.Index.Conflicts.Count()))
                {
                    UserResolveConflicts(repo);
                    resolveByUser = true;
                }
            }
            else
            {
                return false;
            }

            if (repo.Index.Conflicts.Any())
            {
                result = new GitOperationResult(Resources.Git_PulledChangesAreConflicts);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies one choice to every conflict currently in the index.
        /// </summary>
        private void ResolveAllConflict(Repository repo, ConflictState state)
        {
            foreach (var conflict in repo.Index.Conflicts)
            {
                ResolveConflict(repo, conflict, state);
            }
        }

        #region Header Path Control

        /// <summary>
        /// Maps a file to the path it had on the tracked branch, covering both staged renames and
        /// renames in unpushed commits; see the private overload.
        /// </summary>
        public string GetOldPath(string filePath)
        {
            return gitServiceHelpers.SafeExecuteOnRepository(filePath, repository =>
            {
                var pathToOldPathMapInLocalCommits = GetRenamesInLocalCommits(repository);
                var renameStatuesInLocalCommits =
                    repository.RetrieveStatus(new StatusOptions
                    {
                        DetectRenamesInIndex = true,
                        DetectRenamesInWorkDir = true
                    });

                return GetOldPath(repository.Info.WorkingDirectory, filePath, renameStatuesInLocalCommits, pathToOldPathMapInLocalCommits);
            }, (string)null);
        }

        /// <summary>
        /// Same mapping for many paths, reading the rename data once from the repository of the
        /// first path. When the helper returns null, the input paths come back as a new list.
        /// </summary>
        public List<string> GetOldPaths(IList<string> paths)
        {
            var path = paths.FirstOrDefault();
            return gitServiceHelpers.SafeExecuteOnRepository(path, repository =>
            {
                var pathToOldPathMapInLocalCommits = GetRenamesInLocalCommits(repository);
                var renameStatuesInLocalCommits =
                    repository.RetrieveStatus(new StatusOptions
                    {
                        DetectRenamesInIndex = true,
                        DetectRenamesInWorkDir = true
                    });
                var result = new List<string>();
                foreach (var filePath in paths)
                {
                    var path1 =
                    GetOldPath(repository.Info.WorkingDirectory, filePath, renameStatuesInLocalCommits, pathToOldPathMapInLocalCommits);
                    result.Add(path1);
                }

                return result;
            }, (List<string>)null) ?? paths.ToList();
        }

        /// <summary>
        /// Maps new path to old path for files renamed between the tracked branch tip and HEAD.
        /// Commits are walked from HEAD up to the tracked tip, and the first one, HEAD itself, is
        /// diffed against the tip. Example: a.txt renamed to b.txt in an unpushed commit gives
        /// map["b.txt"] = "a.txt". With no tracked branch, or HEAD equal to the tip, the map is
        /// empty.
        /// </summary>
        private Dictionary<string, string> GetRenamesInLocalCommits(Repository repository)
        {
            var lastPushedCommit = repository.Head?.TrackedBranch?.Tip;
            if (lastPushedCommit == null)
            {
                return new Dictionary<string, string>();
            }

            var lastPushedCommitId = lastPushedCommit.Id;
            var previousCommitsPushed = repository.Commits.TakeWhile(c => c.Id != lastPushedCommitId).ToList();
            var preLastPushedCommit = previousCommitsPushed.FirstOrDefault();
            var renamedFiles = new Dictionary<string, string>();
            if (preLastPushedCommit != null)
            {
                var diff = repository.Diff.Compare<Patch>(lastPushedCommit.Tree, preLastPushedCommit.Tree);
                foreach (var changes in diff)
                {
                    if (changes.Status == ChangeKind.Renamed)
                    {
                        renamedFiles[changes.Path] = changes.OldPath;
                    }
                }
            }

            return renamedFiles;
        }

        /// <summary>
        /// Traces one file back through at most two renames. A staged rename (index against HEAD)
        /// gives the committed path, and the local-commit map then gives the pushed path. Example:
        /// a.txt renamed to b.txt in an unpushed commit, then b.txt staged as renamed to c.txt:
        /// c.txt leads to b.txt, then to a.txt, returned joined to the working directory. Files
        /// outside the working directory, or with no renames, come back unchanged.
        /// </summary>
        private string GetOldPath(string workingDir, string fileAbsolutePath, RepositoryStatus renameStatuesInLocalCommits,
            Dictionary<string, string> pathToOldPathMapInLocalCommits)
        {
            string relativeFilePath;
            if (!TryGetFileRelativePath(workingDir, fileAbsolutePath, out relativeFilePath))
            {
                return fileAbsolutePath;
            }

            string relativeFilePathUnix = relativeFilePath.ToUnixPathSeparator();
            var statusEntry = 
                renameStatuesInLocalCommits.RenamedInIndex?.FirstOrDefault(e => e.FilePath == relativeFilePathUnix);

            string oldPath = statusEntry != null ? statusEntry.HeadToIndexRenameDetails.OldFilePath : relativeFilePathUnix;
            string pathInRepository;
            if (pathToOldPathMapInLocalCommits.TryGetValue(oldPath, out pathInRepository))
            {
                return Path.Combine(workingDir, pathInRepository.ToWindowsPathSeparator());
            }

            if (statusEntry != null)
            {
                return Path.Combine(workingDir, oldPath.ToWindowsPathSeparator());
            }

            return fileAbsolutePath;
        }

        /// <summary>
        /// Trims separators from both ends of the working directory, checks it as a case-sensitive
        /// prefix, removes it, and trims separators from what is left. Example: working directory
        /// C:\repo\ and file C:\repo\src\x.txt give src\x.txt. On false, fileRelativePath stays
        /// null.
        /// </summary>
        private bool TryGetFileRelativePath(string workingDir, string fileAbsolutePath, out string fileRelativePath)
        {
            fileRelativePath = null;
            workingDir = workingDir.Trim(Path.DirectorySeparatorChar);
            if (!fileAbsolutePath.StartsWith(workingDir))
            {
                return false;
            }

            fileRelativePath =
                fileAbsolutePath.Remove(0, workingDir.Length)
                    .Trim(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return true;
        }

        #endregion

        /// <summary>
        /// With no files listed, the whole repository is repointed and pushed to the target. With
        /// files, only those are carried into a fresh clone of the target.
        /// </summary>
        public void SwitchVcsProjects(IVcsProject sourceProject, IVcsProject targetProject, string targetRepositoryAddress, IStrings filesToMigrate)
        {
            if (filesToMigrate == null || filesToMigrate.GetCount() == 0)
            {
                SwitchVcsProjects(sourceProject, targetProject, targetRepositoryAddress);
            }
            else
            {
                MigrateVcsProject(sourceProject, targetProject, targetRepositoryAddress, filesToMigrate);
            }
        }

        /// <summary>
        /// Moves the source repository to a new remote. HEAD is put on master, created from HEAD
        /// and overwriting any existing master. origin is pointed at targetRepositoryAddress, and
        /// the current branch gets an upstream when it has no remote. Every ref is then pushed
        /// using the target project's credentials with update rights.
        /// </summary>
        private void SwitchVcsProjects(IVcsProject sourceProject, IVcsProject targetProject, string targetRepositoryAddress)
        {
            using (var progressDialogPush = uiFactory.CreateProgressDialog())
            {
                progressDialogPush.Title = Resources.Git_ProgressDialogTitle;
                progressDialogPush.Show();
                var progressMonitor = new PushProgressMonitor(progressDialogPush.ViewModel);

                string repo = sourceProject.GetLocalProj();
                gitServiceHelpers.SafeExecuteOnRepository(repo, (repository) =>
                {
                    if (!string.Equals(repository.Head.FriendlyName, "master", StringComparison.OrdinalIgnoreCase))
                    {
                        var masterBranch = repository.Branches.Add("master", "HEAD", true);
                        Commands.Checkout(repository, masterBranch);
                    }

                    var remote = repository.Network.Remotes.FirstOrDefault(r =>
                        string.Equals(r.Name, "origin", StringComparison.OrdinalIgnoreCase));
                    if (remote == null)
                    {
                        remote = repository.Network.Remotes.Add("origin", targetRepositoryAddress);
                    }
                    else
                    {
                        repository.Network.Remotes.Update("origin", x => x.Url = targetRepositoryAddress);
                    }

                    var currentBranch = repository.Branches.FirstOrDefault(b => !b.IsRemote && b.IsCurrentRepositoryHead);
                    if (currentBranch != null && string.IsNullOrEmpty(currentBranch.RemoteName))
                    {
                        repository.Branches.Update(currentBranch,
                            b => b.Remote = remote.Name,
                            b => b.UpstreamBranch = currentBranch.CanonicalName);
                    }

                    PushOptions opt = new PushOptions()
                    {
                        CredentialsProvider =
                            credentialsProvider.GetCredentialsProvider(CreateAuthOptions(targetProject,
                                AccessRight.Read | AccessRight.Update)),
                        OnPackBuilderProgress = progressMonitor.OnPackBuilderProgress,
                        OnPushTransferProgress = progressMonitor.OnPushTransferProgress,
                        CertificateCheck = CertificateCheck
                    };

                    // Each canonical name in Refs serves as a refspec, so remote-tracking refs and
                    // tags are pushed under the same names too.
                    repository.Network.Push(repository.Network.Remotes["origin"],
                        repository.Refs.Select(x => x.CanonicalName), opt);
                });
            }
        }

        /// <summary>
        /// Clones the source repository into a uniquely named temp folder, and the target
        /// repository into the target project's local folder. It turns the files into
        /// repository-relative paths and lets MigrateRepository carry them across. A failure of
        /// either clone shows its message and stops. The temp clone is deleted afterwards, ignoring
        /// errors, and the target folder is kept.
        /// </summary>
        private void MigrateVcsProject(IVcsProject sourceProject, IVcsProject targetProject, string targetRepositoryAddress, IStrings filesToMigrate)
        {
            Contracts.AuthMethod GetAuthMethod(DXP.IVcsProject vcsProject)
            {
                // The auth method comes from the vault's Git settings, defaulting to username and
                // password when the vault is not an IGitDesignVault or has no auth set.
                return (vcsProject.DesignVault() as Contracts.Interfaces.IGitDesignVault)?.Auth?.Method ?? AuthMethod.UsernamePassword;
            }

            var tempNewSourceFolder = Path.Combine(Path.GetTempPath(), $"MgrSrc_{Guid.NewGuid()}");
            var tempNewTargetFolder = targetProject.GetLocalProj();
            try
            {
                var cloneResult = Clone(sourceProject.GetRepositoryRoot(), tempNewSourceFolder, GetAuthMethod(sourceProject), sourceProject);
                if (cloneResult.IsSuccess)
                {
                    cloneResult = Clone(targetRepositoryAddress, tempNewTargetFolder, GetAuthMethod(targetProject), targetProject);
                }

                if (!cloneResult.IsSuccess)
                {
                    uiFactory.ShowError(cloneResult.Message, null);
                    return;
                }

                List<string> changedFiles = new List<string>();
                for (int i = 0, count = filesToMigrate.GetCount(); i < count; i++)
                {
                    var fileToMigrate = filesToMigrate.GetItem(i);
                    // Each path is made relative to the repository that holds the file.
                    changedFiles.Add(GetLocationInRepository(fileToMigrate));
                }

                gitServiceHelpers.MigrateRepository(tempNewSourceFolder, tempNewTargetFolder, changedFiles);
            }
            finally
            {
                try
                {
                    if (Directory.Exists(tempNewSourceFolder))
                    {
                        Directory.Delete(tempNewSourceFolder, true);
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// The repository root that Discover reports for path.
        /// </summary>
        public string GetWorkingCopyRoot(string path)
        {
            return gitServiceHelpers.Discover(path);
        }

        /// <summary>
        /// Adds each tracked file's repository-relative path as status reports it: unaltered files
        /// are included and untracked ones left out.
        /// </summary>
        public void GetAllRepositoryFiles(IVcsFileNames fileNames, string repositoryPath)
        {
            gitServiceHelpers.SafeExecuteOnRepository(repositoryPath, repository =>
             {
                 foreach (var entry in repository.RetrieveStatus(new StatusOptions { IncludeUnaltered = true, IncludeUntracked = false }))
                 {
                     fileNames.Add(entry.FilePath);
                 }
             });
        }

        /// <summary>
        /// Null in, null out; otherwise the fields are copied with an empty final string.
        /// </summary>
        internal static IVcsRevisionInfo ToVcsRevisionInfo(RevisionInfo revision)
        {
            if (revision != null)
            {
                return new VcsRevisionInfo(revision.Revision, revision.UserName, revision.Comment, revision.DateTime,
                    revision.CheckedOut, String.Empty);
            }

            return null;
        }
    }
}
