/*
 * Builds snapshots of the locally opened projects that are linked to the current enterprise vault,
 * combining workspace document lists, version control status and editor state into
 * LocalProjectState objects. Every public lookup goes through FindManagedProject or
 * ShouldIncludeProject, so hidden projects, projects without a managed guid and projects from
 * another vault are not reported. GetProjectState does most of the work. It filters documents,
 * asks the VCS project for old (pre-move) paths, reads per-file status through a short-lived
 * cache, and derives a LocalDocumentAction for each document and for the project file itself. Path
 * warnings from that work are throttled by a timestamp shared across calls.
 */
namespace Melnotro.Dxp.Edms.InUseManager.Services
{
    using Melnotro.Dxp.Classes;
    using Logger = Melnotro.Dxp.Edms.InUseManager.Logger;
    using Melnotro.Dxp.Edms.InUseManager.Interfaces;
    using Melnotro.Dxp.Edms.InUseManager.Model;
    using DXP;
    using RT_ClientServerInterface;
    using RT_Edms_Data_Source;
    using Rt_EDMS;
    using RT_VCSFileNames;
    using RT_VcsInterfaces;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Caching;

    public class DxpHelper : IDxpHelper
    {
        /// <summary>
        /// Placeholders are the file path, then the reason text returned by
        /// Utility.TryGetDocumentRelativePath; the variant below also carries the old path reported
        /// by version control.
        /// </summary>
        private const string WrongDocumentPathMessageFormat
            = "Skipping '{0}' when getting project sate. Reason: {1}.";
        private const string WrongDocumentPathMessageFormatEx
            = "Skipping '{0}' when getting project sate. Old path: {1}. Reason: {2}.";

        /// <summary>
        /// Minimum interval between bursts of path warnings in GetProjectState, read from
        /// configuration in minutes once, when the type is initialized.
        /// </summary>
        private static readonly TimeSpan GetStatusIssuesLoggingPeriodicity
            = TimeSpan.FromMinutes(Configuration.Default.GetStatusIssuesLoggingPeriodicity);
        /// <summary>
        /// A document counts as changed when its VCS status set contains any of these flags;
        /// vcsRequiresUpdate is not among them and is reported separately as out-dated.
        /// </summary>
        private static readonly TVCSStatus[] ModifiedVcsStatusFlags = {
            TVCSStatus.vcsModified, TVCSStatus.vcsDeleted, TVCSStatus.vcsMissing,
            TVCSStatus.vcsConflicted, TVCSStatus.vcsAdded
        };

        private readonly IDXPWorkSpace dxpWorkspace;
        private readonly IVcsManager vcsManager;
        private readonly Logger log = new Logger();
        private readonly IEDMS_DXPServerManager dxpServerManager;
        /// <summary>
        /// Process-wide default cache keyed by file full path; each entry holds the last status set
        /// stored by GetVcsState and expires ExpireCacheTime after it was written.
        /// </summary>
        private readonly MemoryCache vcsStateCache = MemoryCache.Default;
        private readonly static TimeSpan ExpireCacheTime = Configuration.Default.ExpireCacheTime;
        private string currentVaultGuid;
        /// <summary>
        /// Starts one day in the past so the first GetProjectState call may log, as long as the
        /// configured periodicity is shorter than a day.
        /// </summary>
        private DateTime timeOfLastWarningInGetStatus = DateTime.Now - TimeSpan.FromDays(1);

        /// <summary>
        /// Captures the workspace, VCS manager and server manager once; the vault guid is resolved
        /// later, on demand.
        /// </summary>
        public DxpHelper()
        {
            this.dxpWorkspace = GlobalVars.Client.GetDXPWorkspace();
            this.vcsManager = VCS.GlobalVars.VcsManager;
            this.dxpServerManager = Edms.GetDxpServerManager();
        }

        /// <summary>
        /// Lazily resolves the enterprise vault guid; a null or empty result is not remembered, so
        /// the lookup repeats on each access until a vault is available.
        /// </summary>
        private string CurrentVaultGuid
        {
            get
            {
                if (string.IsNullOrEmpty(this.currentVaultGuid))
                    this.currentVaultGuid = Edms.GetDxpServerManager()?.GetEnterpriseVault()?.GetVaultGUID();
                return this.currentVaultGuid;
            }
        }

        #region DXP API

        /// <summary>
        /// Returns project state to which a given document belongs.
        /// </summary>
        /// <param name="documentFileName">A document.</param>
        /// <returns>Project state, if given file belongs to one of the opened and managed projects or <c>null</c>.</returns>
        public LocalProjectState GetProjectStateByDocument(string documentFileName)
        {
            // Picks the first included project, in workspace order, whose document list contains
            // the path.
            var dxpProject = this.FindManagedProjectForDocument(documentFileName);
            if (dxpProject == null)
                return null;
            return this.GetProjectState(dxpProject);
        }

        /// <summary>
        /// Returns project state to which a given document belongs.
        /// </summary>
        /// <param name="projectFileName">A document.</param>
        /// <param name="projectDocumentChanged">Indicates that content of a given project document changed somehow.</param>
        /// <returns>Project state, if given file belongs to one of the opened and managed projects or <c>null</c>.</returns>
        public LocalProjectState GetProjectStateByProjectFile(string projectFileName, bool projectDocumentChanged = false)
        {
            var dxpProject = this.dxpWorkspace.DM_GetProjectFromPath(projectFileName);
            // Unlike the document lookup, the project is found by path first and only then checked
            // against the vault filter.
            if (dxpProject == null || !this.ShouldIncludeProject(dxpProject))
                return null;
            return this.GetProjectState(dxpProject);
        }

        /// <summary>
        /// Returns states of all opened and managed projects.
        /// </summary>
        /// <returns>States of all opened and managed projects.</returns>
        public LocalProjectState[] GetOpenedProjectStates()
        {
            var result = new List<LocalProjectState>();
            // DM_ProjectCount is re-read on each iteration; excluded projects are skipped without
            // a placeholder, so the result can be shorter than the workspace list.
            for (var i = 0; i < this.dxpWorkspace.DM_ProjectCount(); i++)
            {
                var dxpProject = this.dxpWorkspace.DM_Projects(i);
                if (!this.ShouldIncludeProject(dxpProject)) continue;
                result.Add(this.GetProjectState(dxpProject));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Returns states of opened and managed projects by guids.
        /// </summary>
        /// <param name="projectGuids">Guids of managed projects</param>
        /// <returns>States of managed projects.</returns>
        public LocalProjectState[] GetProjectStates(IEnumerable<string> projectGuids)
        {
            // Guids are matched as exact strings; unknown guids yield nothing and duplicates in
            // the input collapse. When two workspace projects share a guid, the first in workspace
            // order wins and each later one is only logged.
            var guidSet = new HashSet<string>(projectGuids);
            var processedGuidSet = new HashSet<string>();
            var result = new List<LocalProjectState>();
            for (var i = 0; i < this.dxpWorkspace.DM_ProjectCount(); i++)
            {
                var dxpProject = this.dxpWorkspace.DM_Projects(i);
                if (!this.ShouldIncludeProject(dxpProject)) continue;
                var guid = dxpProject.DM_ManagedProjectGUID();
                if (!guidSet.Contains(guid)) continue;
                if (!processedGuidSet.Contains(guid))
                {
                    result.Add(this.GetProjectState(dxpProject));
                    processedGuidSet.Add(guid);
                }
                else
                {
                    this.log.Error($"There is odd project with same guid ({guid}) in workspace: {dxpProject.DM_ProjectFullPath()}");
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Refreshes project VCS status info.
        /// </summary>
        /// <param name="projectGuid">A project.</param>
        public void RefreshProjectVcsStatus(string projectGuid)
        {
            // Note: this method will return as soon as possible so that new status fetch was done behind the scene.
            var project = this.FindManagedProjectByGuid(projectGuid);
            // Unknown or excluded guids are ignored; the refresh is requested for the project file
            // alone, wrapped in a one-item VCS file-name collection.
            if (project == null)
                return;
            var vcsNames = this.vcsManager.GetVcsFileNamesFactory()
                .CreateFromSingleFileName(project.DM_ProjectFullPath());
            this.vcsManager.Refresh(vcsNames);
        }

        /// <summary>
        /// Returns latest version control system revision number for a given project. Uses cached data,
        /// which was provided through background vcs status fetches.
        /// </summary>
        /// <param name="projectGuid">A project.</param>
        /// <returns>Latest revision number.</returns>
        public string GetLatestKnownVcsRevision(string projectGuid)
        {
            var project = this.FindManagedProjectByGuid(projectGuid);
            if (project == null)
                return null;
            // Revisions are looked up for the project folder and only the first returned item is
            // used; null comes back when the project is unknown or no revisions exist.
            var projectProvider = (IVcsProject) project.DM_GetVCSProject();
            string projectFolder = Path.GetDirectoryName(project.DM_ProjectFullPath());
            var vcsRevisions = this.vcsManager.GetRevisions(projectProvider, projectFolder);
            if (vcsRevisions == null || vcsRevisions.GetCount() <= 0)
                return null;
            return vcsRevisions.GetItems(0)?.GetRevision();
        }

        /// <summary>
        /// Returns project guid by a given project document.
        /// </summary>
        /// <param name="projectFileName">A project file name.</param>
        /// <returns>A guid or <c>null</c>.</returns>
        public string GetManagedProjectGuidByProjectFileName(string projectFileName)
        {
            // Unlike the document variant, no vault or visibility filter is applied here, so a
            // guid can be returned for a project the other lookups would skip.
            return this.dxpWorkspace.DM_GetProjectFromPath(projectFileName)?.DM_ManagedProjectGUID();
        }

        /// <summary>
        /// Returns project guid by a given document.
        /// </summary>
        /// <param name="documentFileName">A document file name.</param>
        /// <returns>A guid or <c>null</c>.</returns>
        public string GetManagedProjectGuidByDocumentFileName(string documentFileName)
        {
            return this.FindManagedProjectForDocument(documentFileName)?.DM_ManagedProjectGUID();
        }

        /// <summary>
        /// Refresh a document displaying/editing a given file.
        /// Reloads the document if it supports reloading, otherwise reverts its changes through version control.
        /// </summary>
        /// <param name="documentFullPath">A document file name.</param>
        /// <param name="silentMode">Indicates that wi doesn't wanna annoy user with pop-ups.</param>
        public void RevertChangesInDocument(string documentFullPath, bool silentMode)
        {
            var document = GlobalVars.Client.GetDocumentByPath(documentFullPath);
            if (document == null)
            {
                this.log.Error($"There is not client document for {documentFullPath}. Cannot revert changes.");
                return;
            }
            // Documents that support reload are reloaded through DoFileLoad, and no VCS revert is
            // sent for them.
            if (document.SupportsReload())
            {
                document.DoFileLoad();
                return;
            }
            // The router command is a pipe-separated key=value string; SilentMode=True is appended
            // only in silent mode, and the string is passed by ref as the routing call requires.
            var cmd = silentMode
                ? $"ObjectKind=Document|DocumentPath={documentFullPath}|Action=Revert|SilentMode=True"
                : $"ObjectKind=Document|DocumentPath={documentFullPath}|Action=Revert";
            DXP.Utils.MessageRouterSendCommandToModule("VersionControl:VersionControl", ref cmd, null);
        }

        /// <summary>
        /// Update focused project(with all files) from server.
        /// </summary>
        public void UpdateFocusedProjectFromServer()
        {
            // Acts on whatever project has focus in the client, not on a project chosen by this
            // class.
            var cmd = "ObjectKind=FocusedProject|Action=UpdateProject";
            DXP.Utils.MessageRouterSendCommandToModule("VersionControl:VersionControl", ref cmd, null);
        }

        #endregion

        #region Private Helpers

        private IDXPProject FindManagedProjectForDocument(string documentPath)
        {
            return this.FindManagedProject(dxpProject => dxpProject.DM_GetDocumentFromPath(documentPath) != null);
        }

        private IDXPProject FindManagedProjectByGuid(string managedProjectGuid)
        {
            return this.FindManagedProject(dxpProject => dxpProject.DM_ManagedProjectGUID() == managedProjectGuid);
        }

        /// <summary>
        /// Shared scan for both lookups: returns the first project that passes ShouldIncludeProject
        /// and the criterion, or null.
        /// </summary>
        private IDXPProject FindManagedProject(Func<IDXPProject, bool> criterion)
        {
            for (var i = 0; i < this.dxpWorkspace.DM_ProjectCount(); i++)
            {
                var dxpProject = this.dxpWorkspace.DM_Projects(i);
                if (!this.ShouldIncludeProject(dxpProject)) continue;
                if (criterion(dxpProject))
                    return dxpProject;
            }
            return null;
        }

        private void SetVcsCache(string key, TVCSStatusSet value)
        {
            // Uses an absolute expiration, so reading an entry does not extend its lifetime.
            var expirationDate = DateTime.Now + ExpireCacheTime;
            this.vcsStateCache.Set(key, value, expirationDate);
        }

        /// <summary>
        /// Returns vcs status for a given file. If actual status is not avaliable trying to get cached status.
        /// </summary>
        /// <param name="vcsProject">A project.</param>
        /// <param name="fullPath">A file name.</param>
        /// <returns>The status.</returns>
        private TVCSStatusSet GetVcsState(IVcsProject vcsProject, string fullPath)
        {
            // returns current status
            var bkStatus = this.vcsManager.BackgroundGetStatus(vcsProject, fullPath);
            // While a background fetch runs, the live set is marked refreshing, so an earlier
            // stored set is preferred. Example: a first call stores {vcsModified}; a later call
            // that sees {vcsRefreshing} returns {vcsModified} and leaves the entry untouched, so
            // it still expires on its original schedule.
            if (bkStatus.ContainsValue(TVCSStatus.vcsRefreshing))
            {
                // returns status from cache
                var cachedStatus = this.vcsStateCache.Get(fullPath);
                if (cachedStatus != null)
                    return (TVCSStatusSet)cachedStatus;
            }
            // caches actual value
            this.SetVcsCache(fullPath, bkStatus);
            return bkStatus;
        }


        private LocalProjectState GetProjectState(IDXPProject dxpProject)
        {
            // Decided once per call: either every path issue in this call may be logged, or none.
            bool canLogIssues = DateTime.Now - this.timeOfLastWarningInGetStatus > GetStatusIssuesLoggingPeriodicity;
            var loggedIssues = false;
            var vcsProject = (IVcsProject)dxpProject.DM_GetVCSProject();
            var projectState = new LocalProjectState
            {
                ProjectGuid = dxpProject.DM_ManagedProjectGUID(),
                ProjectFullPath = dxpProject.DM_ProjectFullPath(),
                IsReadOnly = dxpProject.DM_WriteAccessState() ==
                             TWriteAccessState.dpWriteStateRestricted,
            };
            // ProjectFolder is the base for all relative paths computed below.
            projectState.ProjectFolder = Path.GetDirectoryName(projectState.ProjectFullPath);

            var existingDocumentNames = new List<Tuple<string, IDXPDocument>>();
            // The first pass keeps only documents whose path can be made relative to the project
            // folder and that exist on disk; the others never appear in the result.
            for (var j = 0; j < dxpProject.DM_LogicalDocumentCount(); j++)
            {
                var dxpDocument = dxpProject.DM_LogicalDocuments(j);
                string fullPath = dxpDocument.DM_FullPath();
                string relativePath, relativePathEx;
                if (!Utility.TryGetDocumentRelativePath(fullPath, projectState.ProjectFolder, out relativePath, out relativePathEx))
                {
                    if (canLogIssues)
                    {
                        this.log.Warn(string.Format(WrongDocumentPathMessageFormat, fullPath, relativePathEx));
                        loggedIssues = true;
                    }
                    continue;
                }
                if (File.Exists(fullPath))
                    existingDocumentNames.Add(new Tuple<string, IDXPDocument>(relativePath, dxpDocument));
            }
            // The old-path query gets these document paths in this order, with the project file
            // appended last; index j below and LastOrDefault for the project rely on that
            // ordering.
            var names = existingDocumentNames
                .Select(x => x.Item2.DM_FullPath()).ToList();
            names.Add(dxpProject.DM_ProjectFullPath());

            // Without a VCS project there are no old paths, and every document is treated as not
            // moved.
            var oldFileNames = vcsProject != null
                ? this.GetOldFileNames(names, vcsProject)
                : null;

            for (var j = 0; j < existingDocumentNames.Count; j++)
            {
                var relativePath = existingDocumentNames[j].Item1;
                var dxpDocument = existingDocumentNames[j].Item2;
                var fullPath = dxpDocument.DM_FullPath();
                // The old name falls back to the current path, so a null list or a null entry
                // means unmoved.
                var oldFileName = oldFileNames?[j] ?? fullPath;
                string relativePath2, relativePath2Ex;
                if (!Utility.TryGetDocumentRelativePath(oldFileName, projectState.ProjectFolder, out relativePath2, out relativePath2Ex))
                {
                    if (canLogIssues)
                    {
                        this.log.Warn(string.Format(WrongDocumentPathMessageFormat, relativePath2, relativePath2Ex));
                        loggedIssues = true;
                    }
                    continue;
                }

                // OriginalRelativePath is the pre-move path; it equals RelativePath when the
                // document was not moved.
                var documentState = new LocalDocumentState
                {
                    FullPath = fullPath,
                    RelativePath = relativePath,
                    OriginalRelativePath = relativePath2,
                };

                var vcsStatus = vcsProject != null
                    ? this.GetVcsState(vcsProject, fullPath)
                    : default(TVCSStatusSet);
                // Allocated is checked before ContainsValue for both flags.
                documentState.VcsOutDated = vcsStatus.Allocated && vcsStatus.ContainsValue(TVCSStatus.vcsRequiresUpdate);
                // && binds tighter than ||, so this reads: moved, or (status allocated and any
                // modification flag). Example: a renamed file with a clean status is still
                // moved-or-changed.
                var movedOrChanged = oldFileName != fullPath || vcsStatus.Allocated && ModifiedVcsStatusFlags.Any(f => vcsStatus.ContainsValue(f));
                documentState.VcsModified = movedOrChanged;
                // Loaded documents get Edit or EditModified, where unsaved editor changes also
                // count; unloaded ones get Modified or None. Example: a loaded document with
                // unsaved edits and a clean VCS status gives EditModified.
                if (dxpDocument.DM_DocumentIsLoaded())
                {
                    var clientDocument = GlobalVars.Client.GetDocumentByPath(dxpDocument.DM_FullPath());
                    documentState.UserAction = clientDocument.GetModified() || movedOrChanged
                        ? LocalDocumentAction.EditModified
                        : LocalDocumentAction.Edit;
                }
                else
                {
                    documentState.UserAction = movedOrChanged ? LocalDocumentAction.Modified : LocalDocumentAction.None;
                }

                // Only a plain Edit is downgraded for read-only projects; EditModified is kept.
                if (projectState.IsReadOnly && documentState.UserAction == LocalDocumentAction.Edit)
                {
                    documentState.UserAction = LocalDocumentAction.EditReadOnly;
                }

                projectState.DocumentStates.Add(documentState);
            }

            // Project itself
            var projectDocumentState = LocalDocumentStateFromProject(() => oldFileNames?.LastOrDefault());
            if (projectDocumentState != null)
            {
                if (projectState.IsReadOnly && projectDocumentState.UserAction == LocalDocumentAction.Edit)
                {
                    projectDocumentState.UserAction = LocalDocumentAction.EditReadOnly;
                }
                projectState.DocumentStates.Add(projectDocumentState);
            }

            // Only a call that actually logged resets the timestamp, which silences warnings for
            // the next periodicity interval.
            if (loggedIssues)
            {
                this.timeOfLastWarningInGetStatus = DateTime.Now;
            }
            return projectState;

            // Helpers
            LocalDocumentState LocalDocumentStateFromProject(Func<string> getOldProjectFilePath)
            {
                var fileName = dxpProject.DM_ProjectFullPath();
                var oldFileName = getOldProjectFilePath() ?? fileName;
                var document = GlobalVars.Client.GetDocumentByPath(fileName);
                var vcsStatus = vcsProject != null
                    ? this.GetVcsState(vcsProject, fileName)
                    : default(TVCSStatusSet);
                var movedOrChanged = oldFileName != fileName || vcsStatus.Allocated && ModifiedVcsStatusFlags.Any(f => vcsStatus.ContainsValue(f));
                var outdated = vcsStatus.Allocated && vcsStatus.ContainsValue(TVCSStatus.vcsRequiresUpdate);
                var userAction = document == null
                    ? movedOrChanged ? LocalDocumentAction.Modified : LocalDocumentAction.None
                    : document.GetModified() || movedOrChanged ? LocalDocumentAction.EditModified : LocalDocumentAction.Edit;
                if (!Utility.TryGetDocumentRelativePath(fileName, projectState.ProjectFolder,
                    out string relativePath,
                    out string relativePathEx) ||
                    !Utility.TryGetDocumentRelativePath(oldFileName, projectState.ProjectFolder,
                    out string oldRelativePath,
                    out string oldRelativePathEx))
                {
                    if (canLogIssues)
                    {
                        this.log.Error(string.Format(
                            WrongDocumentPathMessageFormatEx, fileName, oldFileName, relativePathEx));
                        loggedIssues = true;
                    }
                    return null;
                }
                return new LocalDocumentState
                {
                    FullPath = fileName,
                    RelativePath = relativePath,
                    OriginalRelativePath = oldRelativePath,
                    UserAction = userAction,
                    VcsModified = movedOrChanged,
                    VcsOutDated = outdated,
                };
            }
        }


        /// <summary>
        /// Converts the paths to a VCS file-name collection, asks the VCS project for the matching
        /// old paths, and copies the output, in collection order, into a plain list.
        /// </summary>
        private List<string> GetOldFileNames(List<string> documentsPaths, IVcsProject vcsProject)
        {
            var inputIFileNameCollection = this.vcsManager.GetVcsFileNamesFactory()
                .CreateFromFileNames(documentsPaths);
            IVcsFileNames outputIFileNameCollection;
            vcsProject.GetOldPaths(
                inputIFileNameCollection,
                out outputIFileNameCollection);
            var result = new List<string>();
            for (var i = 0; i < outputIFileNameCollection.GetCount(); i++)
            {
                result.Add(outputIFileNameCollection.GetItems(i));
            }
            return result;
        }

        private bool ShouldIncludeProject(IDXPProject project)
        {
            // Evaluating the CurrentVaultGuid property first fills the field that the vault
            // comparison then reads. A project is included only when a vault guid is known, the
            // project has a managed guid, it is linked to a vault with that same guid, and it is
            // not hidden.
            return !string.IsNullOrEmpty(this.CurrentVaultGuid) &&
                !string.IsNullOrEmpty(project.DM_ManagedProjectGUID()) &&
                project.DM_IsLinkedToVault() &&
                project.DM_VaultGUID() == this.currentVaultGuid &&
                !project.DM_IsHidden();
        }

        #endregion

    }
}
