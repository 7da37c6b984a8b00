/*
 * Collects state from the host's server manager, workspace and version-control module for the
 * project history browser. This covers whether the feature is usable, which project is the target,
 * the history page URL, and a base64 JSON report of local file changes. InitializeData must
 * succeed before IsEnabled can be true; FinalizeData clears its flags. The target is the server
 * project set by SetActiveServerProject or, when none is set, a workspace project chosen from
 * Parameters or the focused project. Every feature check requires both a server feature flag and
 * all listed per-user license features.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using DXP;
using EDP;
using ProjectHistory.Serialization;

namespace ProjectHistory
{
    public class X2Interactor
    {
        /// <summary>
        /// Its three arguments are the projects UI base URL, the managed project GUID and the
        /// semicolon-joined list from GetAvailableCommands.
        /// </summary>
        private const string ProjectHistoryPageUrlFormat01 = "{0}/historyframe?id={1}&availableCommands={2}";

        /// <summary>
        /// projectVaultGuid and projectGuid are set and cleared together; HasActiveServerProject
        /// treats a server project as active only when both are non-empty.
        /// </summary>
        private string projectVaultGuid;
        private string projectGuid;
        /// <summary>
        /// Filled by InitializeData from discovery; it is empty when the service is missing, so
        /// history URLs then start at "/historyframe".
        /// </summary>
        private string projectsServiceUiUrl;

        /// <summary>
        /// Passed to GetTargetProjectInfo by GetProjectInfo() whenever no server project is active.
        /// </summary>
        public string Parameters { get; set; }

        public string ActiveDocumentPath { get; set; }

        public string CompareMode { get; set; }

        /// <summary>
        /// All four flags start false and are set only by InitializeData, so IsEnabled stays false
        /// until initialization succeeds and again after FinalizeData.
        /// </summary>
        public bool IsEnabled => IsInitialized && IsLoggedIn && IsConnected && IsProjectHistorySupported;

        /// <summary>
        /// Returns null when the server manager is unavailable.
        /// </summary>
        public string GetSessionId()
        {
            return EDP.Utils.GetDXPServerManager()?.GetSessionID();
        }

        public string VaultGUID { get; private set; }

        public bool IsProjectHistorySupported { get; private set; }

        public bool IsInitialized { get; private set; }

        public bool IsConnected { get; private set; }

        public bool IsLoggedIn { get; private set; }

        /// <summary>
        /// Queried live on each read, unlike IsProjectHistorySupported, which InitializeData
        /// caches.
        /// </summary>
        public bool IsServerSupportsProjectHistory
        {
            get
            {
                var enterpriseVault = IEDMS_DXPServerManagerHelper.GetEnterpriseVault(EDP.Utils.GetDXPServerManager());
                return enterpriseVault != null && IsProjectHistoryAvailable(enterpriseVault);
            }
        }

        /// <summary>
        /// Checks only the server feature flag; no license feature is checked.
        /// </summary>
        public bool IsServerSupportsFileHistory
        {
            get
            {
                var enterpriseVault = EDP.Utils.GetDXPServerManager()?.GetEnterpriseVault();
                return enterpriseVault != null && enterpriseVault.IsFeatureSupported("SingleFileProjectHistorySupport");
            }
        }

        /// <summary>
        /// The mode is matched to SCH, PCB or BOM ignoring case. Any other value, an empty mode or
        /// a missing vault yields false.
        /// </summary>
        public bool IsServerSupportsCompare(string compareMode)
        {
            if (string.IsNullOrEmpty(compareMode))
            {
                return false;
            }

            var enterpriseVault = EDP.Utils.GetDXPServerManager()?.GetEnterpriseVault();
            if (enterpriseVault == null)
            {
                return false;
            }

            if (compareMode.Equals("SCH", StringComparison.OrdinalIgnoreCase))
            {
                return IsLocalCompareSCHAvailable(enterpriseVault);
            }

            if (compareMode.Equals("PCB", StringComparison.OrdinalIgnoreCase))
            {
                return IsLocalComparePCBAvailable(enterpriseVault);
            }

            return compareMode.Equals("BOM", StringComparison.OrdinalIgnoreCase) && IsLocalCompareBOMAvailable(enterpriseVault);
        }

        private readonly ILogger log = LoggerManager.GetLogger();

        public X2Interactor()
        {
            // Starts as an empty string rather than null, the same value FinalizeData restores.
            VaultGUID = String.Empty;
        }

        /// <summary>
        /// Runs only once until FinalizeData resets it. On an exception it logs and leaves
        /// IsInitialized false, so a later call tries again. Flags set before the failure keep
        /// their new values.
        /// </summary>
        public void InitializeData()
        {
            if (IsInitialized)
            {
                return;
            }

            try
            {
                var mgr = EDP.Utils.GetDXPServerManager();
                var enterpriseVault = IEDMS_DXPServerManagerHelper.GetEnterpriseVault(mgr);

                IsConnected = enterpriseVault != null;

                VaultGUID = enterpriseVault?.GetVaultGUID() ?? string.Empty;
                // Counts as logged in when the portal reports a login, or when a vault is
                // connected while no workspace connection exists.
                IsLoggedIn = IClientHelper.GetDXPMelnotroPortal(GlobalVars.Client).LoggedIn() ||
                    (IsConnected && !EDP.Utils.IsConnectedToWorkspace());

                var discSvc = IEDMS_DXPServerManagerHelper.GetDiscoveryService(mgr);
                projectsServiceUiUrl = discSvc?.GetServiceURL("PROJECTSUI") ?? string.Empty;

                if (enterpriseVault != null)
                {
                    log.Trace("Workspace is connected. Checking feature and license availability...");
                    // Set only when a vault exists; otherwise it keeps its prior value, which is
                    // false after construction or FinalizeData.
                    IsProjectHistorySupported = IsProjectHistoryAvailable(enterpriseVault);
                }
                else
                {
                    log.Trace("Workspace is not connected - feature disabled.");
                }

                // Reached only after every step above has completed without throwing.
                IsInitialized = true;
            }
            catch (Exception exc)
            {
                log.Error($"Unexpected error during initialization: {exc}");
                IsInitialized = false;
            }
        }

        /// <summary>
        /// Leaves the active server project and the projects UI URL as they are.
        /// </summary>
        public void FinalizeData()
        {
            IsInitialized = false;
            IsLoggedIn = false;
            IsConnected = false;
            IsProjectHistorySupported = false;
            VaultGUID = String.Empty;
        }

        /// <summary>
        /// Uses the parameters only when both ObjectKind and DocumentPath are present and
        /// non-empty. "Project" looks the path up as a project, and "Document" looks up the
        /// document and takes its project. If such a lookup finds nothing, the result is null with
        /// no fallback. Any other kind, or missing parameters, falls back to the focused project.
        /// </summary>
        public ProjectInfo GetTargetProjectInfo(string parameters = null)
        {
            var wsp = IClientHelper.GetDXPWorkspace(GlobalVars.Client);

            var objKind = string.Empty;
            var objPath = string.Empty;

            if (!string.IsNullOrEmpty(parameters) &&
                DXP.Utils.GetParamterValue(parameters, "ObjectKind", ref objKind) && !string.IsNullOrEmpty(objKind) &&
                DXP.Utils.GetParamterValue(parameters, "DocumentPath", ref objPath) && !string.IsNullOrEmpty(objPath))
            {
                if (objKind.Equals("Project", StringComparison.OrdinalIgnoreCase))
                {
                    var objPrj = wsp.DM_GetProjectFromPath(objPath);
                    return GetProjectInfo(objPrj);
                }

                if (objKind.Equals("Document", StringComparison.OrdinalIgnoreCase))
                {
                    var objDoc = wsp.DM_GetDocumentFromPath(objPath);
                    return GetProjectInfo(objDoc?.DM_Project());
                }
            }

            var focPrj = wsp.DM_FocusedProject();
            return GetProjectInfo(focPrj);
        }

        public IDXPWorkSpace GetWorkspace()
        {
            return IClientHelper.GetDXPWorkspace(GlobalVars.Client);
        }

        public ProjectInfo GetProjectInfoByPath(string projectFilePath)
        {
            var project = IClientHelper.GetDXPWorkspace(GlobalVars.Client).DM_GetProjectFromPath(projectFilePath);
            return GetProjectInfo(project);
        }

        /// <summary>
        /// Returns null for a null project. The history URL is built only for a managed project,
        /// one with a non-empty GUID, whose vault GUID exactly equals the cached VaultGUID,
        /// compared case-sensitively. Otherwise the URL is empty.
        /// </summary>
        private ProjectInfo GetProjectInfo(IDXPProject dxpPrj)
        {
            if (dxpPrj == null)
            {
                return null;
            }

            var prj = (IClientHelper.GetDXPWorkspace(GlobalVars.Client) as IWorkspace)?.Internal_DM_FocusedProject() as IProject;
            var managedPrjGuid = dxpPrj.DM_ManagedProjectGUID();

            var projectHistoryUrl = !string.IsNullOrEmpty(managedPrjGuid) && dxpPrj.DM_VaultGUID() == VaultGUID
                ? string.Format(ProjectHistoryPageUrlFormat01, projectsServiceUiUrl, managedPrjGuid, GetAvailableCommands())
                : string.Empty;

            return new ProjectInfo(
                managedPrjGuid, dxpPrj.DM_ProjectFileName(), dxpPrj.DM_VaultGUID(), dxpPrj.DM_ProjectFullPath(), projectHistoryUrl, prj?.DM_GetDefaultPcbType(),
                CanShowLocalChanges(managedPrjGuid, EDP.Utils.GetDXPServerManager()?.GetEnterpriseVault()));
        }

        /// <summary>
        /// Requires the connected vault's GUID to equal projectVaultGuid, ignoring case. It then
        /// loads the managed project by GUID. Each failure is logged and returns null. The name is
        /// the managed project's HRID, and the local path and PCB type are empty.
        /// </summary>
        public ProjectInfo GetServerProject()
        {
            var dxpSrvMgr = EDP.Utils.GetDXPServerManager();

            var vault = IEDMS_DXPServerManagerHelper.GetEnterpriseVault(dxpSrvMgr);
            if (vault == null || !string.Equals(vault.GetVaultGUID(), projectVaultGuid, StringComparison.OrdinalIgnoreCase))
            {
                log.Error("Not connected to target server");
                return null;
            }

            var projectsSvcClient = IEDMS_DXPServerManagerHelper.GetProjectsService(dxpSrvMgr);
            if (projectsSvcClient == null)
            {
                log.Error("ProjectsService is not available");
                return null;
            }

            var mngPrj = IEDMS_ManagedProjectsServiceHelper.GetProjectByGUID(projectsSvcClient, projectGuid, out var err);
            if (mngPrj == null)
            {
                log.Error($"Cannot get {projectGuid} managed project: {err}");
                return null;
            }

            return new ProjectInfo(
                projectGuid, mngPrj.GetHRID(), projectVaultGuid, string.Empty,
                string.Format(ProjectHistoryPageUrlFormat01, projectsServiceUiUrl, projectGuid, GetAvailableCommands()), 
                string.Empty, CanShowLocalChanges(projectGuid, vault));
        }

        /// <summary>
        /// An active server project takes precedence over any workspace project.
        /// </summary>
        public ProjectInfo GetProjectInfo()
        {
            if (!HasActiveServerProject())
            {
                return GetTargetProjectInfo(Parameters);
            }

            return GetServerProject();
        }

        public bool HasActiveServerProject()
        {
            return !string.IsNullOrEmpty(projectVaultGuid) && !string.IsNullOrEmpty(projectGuid);
        }

        public void SetActiveServerProject(string vaultGuid, string projectGuid)
        {
            projectVaultGuid = vaultGuid;
            this.projectGuid = projectGuid;
        }

        public void ResetActiveServerProject()
        {
            projectVaultGuid = String.Empty;
            projectGuid = String.Empty;
        }

        /// <summary>
        /// Paths are returned in the workspace's project index order.
        /// </summary>
        public string[] GetOpenedProjectPaths()
        {
            var wsp = IClientHelper.GetDXPWorkspace(GlobalVars.Client);
            var count = wsp.DM_ProjectCount();

            var paths = new List<string>();

            for (var i = 0; i < count; i++)
            {
                var prj = wsp.DM_Projects(i);
                paths.Add(prj.DM_ProjectFullPath());
            }

            return paths.ToArray();
        }

        /// <summary>
        /// A linear scan of open projects, comparing managed GUIDs while ignoring case. It returns
        /// the first match, or null for an empty GUID or no match.
        /// </summary>
        public IDXPProject GetProjectByGuid(string guid)
        {
            if (string.IsNullOrEmpty(guid))
            {
                return null;
            }

            for (var i = 0; i < GlobalVars.DXPWorkSpace.DM_ProjectCount(); i++)
            {
                var prj = GlobalVars.DXPWorkSpace.DM_Projects(i);
                if (string.Equals(prj?.DM_ManagedProjectGUID(), guid, StringComparison.OrdinalIgnoreCase))
                {
                    return prj;
                }
            }

            return null;
        }

        /// <summary>
        /// Does nothing when the path is empty, when the workspace is not an IWorkspace, or when no
        /// open project has that path.
        /// </summary>
        public void SetFocusedProject(ProjectInfo projectInfo)
        {
            if (string.IsNullOrEmpty(projectInfo.Path) || !(IClientHelper.GetDXPWorkspace(GlobalVars.Client) is IWorkspace wsp))
            {
                return;
            }

            var prj = wsp.DM_GetProjectFromPath(projectInfo.Path);
            prj?.DM_SetAsCurrentProject();
        }

        /// <summary>
        /// Comparison needs the project open locally and held in an Melnotro-type repository.
        /// </summary>
        public bool IsProjectSupportsComparison(string projectGuid)
        {
            if (string.IsNullOrEmpty(projectGuid))
            {
                return false;
            }

            // A GUID that is not open in the workspace, or that belongs to a project with no
            // version-control project, yields false.
            var prj = GetProjectByGuid(projectGuid);
            if (!(prj?.DM_GetVCSProject() is IVcsProject vcsPrj))
            {
                return false;
            }

            var vcsDsgnVault = vcsPrj.DesignVault();
            return vcsDsgnVault?.GetRepositoryType() == TRepositoryType.trtMelnotro;
        }

        /// <summary>
        /// Returns null when the GUID is empty, the project is not open or not under version
        /// control, the VersionControl module is missing, or no user info is available. Otherwise
        /// it returns the UTF-8 JSON bytes, indented two spaces, encoded as base64.
        /// </summary>
        public string GetProjectLocalChangesInfo(string projectGuid)
        {
            if (string.IsNullOrEmpty(projectGuid))
            {
                return null;
            }

            var prj = GetProjectByGuid(projectGuid);
            if (!(prj?.DM_GetVCSProject() is IVcsProject vcsPrj))
            {
                return null;
            }

            if (!(IClientHelper.GetServerModuleByName(GlobalVars.Client, "VersionControl") is IVcsManager vcsMgr))
            {
                return null;
            }

            var userInfo = EDP.Utils.GetDXPServerManager()?.GetUserInfo();
            if (userInfo == null)
            {
                return null;
            }

            using (var memoryStream = new MemoryStream())
            {
                // With ownsStream set to false, disposing the writer leaves memoryStream open.
                // ToArray runs only after the inner using block has flushed and closed the writer,
                // so every byte is captured.
                using (var jsonWriter = JsonReaderWriterFactory.CreateJsonWriter(memoryStream, Encoding.UTF8, false, true, "  "))
                {
                    var localChangesInfo = PrepareLocalChangesInfo(prj, vcsPrj, vcsMgr, userInfo);
                    new DataContractJsonSerializer(typeof(ProjectLocalChangesInfo)).WriteObject(jsonWriter, localChangesInfo);
                    jsonWriter.Flush();
                }

                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }

        private bool IsProjectHistoryAvailable(IEDMS_Vault vault)
        {
            return IsFeatureAndLicenseAvailable(vault, "DomainSpecificProjectHistory", 
                new[] { "Melnotro_AFS_Project_History" });
        }

        /// <summary>
        /// All three compare modes check the same server feature flag and share one license
        /// feature, and each adds one license feature of its own.
        /// </summary>
        private bool IsLocalCompareSCHAvailable(IEDMS_Vault vault)
        {
            return IsFeatureAndLicenseAvailable(vault, "LocalChangesCompareSupport",
                new[] { "Melnotro_AFS_CompareLocalChanges", "Melnotro_AFS_CompareSCH" });
        }

        private bool IsLocalComparePCBAvailable(IEDMS_Vault vault)
        {
            return IsFeatureAndLicenseAvailable(vault, "LocalChangesCompareSupport",
                new[] { "Melnotro_AFS_CompareLocalChanges", "Melnotro_AFS_ComparePCB" });
        }

        private bool IsLocalCompareBOMAvailable(IEDMS_Vault vault)
        {
            return IsFeatureAndLicenseAvailable(vault, "LocalChangesCompareSupport",
                new[] { "Melnotro_AFS_CompareLocalChanges", "Melnotro_AFS_CompareLocalChanges_BOM" });
        }

        /// <summary>
        /// Returns false for a null vault, a disabled server feature or missing user details. Every
        /// listed license feature must then be allowed, and one refusal fails the check.
        /// </summary>
        private bool IsFeatureAndLicenseAvailable(IEDMS_Vault vault, string serverFeatureName, string[] licenseFeatureNames)
        {
            if (vault == null || !vault.IsFeatureSupported(serverFeatureName))
            {
                return false;
            }

            var userDetails = vault.GetUserDetails();
            if (userDetails == null)
            {
                return false;
            }

            foreach (var feature in licenseFeatureNames)
            {
                if (!userDetails.IsSuffixedFeatureAllowed(feature))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Short-circuits, so the license checks run only for a project that supports comparison.
        /// After that, any one licensed compare mode is enough.
        /// </summary>
        private bool CanShowLocalChanges(string projectGuid, IEDMS_Vault vault)
        {
            return IsProjectSupportsComparison(projectGuid) && (
                IsLocalCompareSCHAvailable(vault) ||
                IsLocalComparePCBAvailable(vault) ||
                IsLocalCompareBOMAvailable(vault));
        }

        /// <summary>
        /// Example: with base commands X and Y and only PCB licensed, the result is
        /// "X;Y;ProjectHistory:CompareLocalPCB_URL". Without a vault, only the base commands
        /// remain.
        /// </summary>
        private string GetAvailableCommands()
        {
            var commandList = new List<string>(Constants.AvailableCommands);

            var enterpriseVault = IEDMS_DXPServerManagerHelper.GetEnterpriseVault(EDP.Utils.GetDXPServerManager());
            if (enterpriseVault != null)
            {
                if (IsLocalCompareSCHAvailable(enterpriseVault))
                {
                    commandList.Add("ProjectHistory:CompareLocalSCH_URL");
                }

                if (IsLocalComparePCBAvailable(enterpriseVault))
                {
                    commandList.Add("ProjectHistory:CompareLocalPCB_URL");
                }

                if (IsLocalCompareBOMAvailable(enterpriseVault))
                {
                    commandList.Add("ProjectHistory:CompareLocalBOM_URL");
                }
            }

            return String.Join(";", commandList);
        }

        /// <summary>
        /// Lists the project file first, then each logical document, then each file the
        /// version-control manager reports as deleted. The quoted separators in the CreatedAt
        /// format keep it culture-independent, with a literal +00:00 offset for UTC.
        /// </summary>
        private ProjectLocalChangesInfo PrepareLocalChangesInfo(IDXPProject dxpProject, IVcsProject vcsProject, IVcsManager vcsManager,
            IEDMS_DXPServerUserInfo userInfo)
        {
            var localChangesInfo = new ProjectLocalChangesInfo
            {
                Type = "LocalChanges",
                CreatedAt = DateTime.UtcNow.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'+00:00'"),
                CreatedByDisplayName = $"{userInfo.GetFirstName()} {userInfo.GetLastName()}",
                CreatedByGuid = userInfo.GetGUID(),
                CreatedByName = userInfo.GetEmail(),
                AffectedFiles = new List<AffectedProjectFileInfo>()
            };

            // Files whose path does not start with this folder are dropped by
            // PrepareAffectedFileInfo.
            var projectFolderPath = Path.GetDirectoryName(dxpProject.DM_ProjectFullPath());
            var fileInfo = PrepareAffectedFileInfo(projectFolderPath, dxpProject.DM_ProjectFullPath(), null, vcsProject, vcsManager);
            if (fileInfo != null)
            {
                localChangesInfo.AffectedFiles.Add(fileInfo);
            }

            var documentCount = dxpProject.DM_LogicalDocumentCount();
            for (var i = 0; i < documentCount; i++)
            {
                var fullFilePath = dxpProject.DM_LogicalDocuments(i)?.DM_FullPath();
                if (string.IsNullOrEmpty(fullFilePath))
                {
                    continue;
                }

                fileInfo = PrepareAffectedFileInfo(projectFolderPath, fullFilePath, null, vcsProject, vcsManager);
                if (fileInfo != null)
                {
                    localChangesInfo.AffectedFiles.Add(fileInfo);
                }
            }

            var deletedFileNames = vcsManager.GetDeletedFileList(vcsProject);
            if (deletedFileNames != null)
            {
                // Deleted files get this fixed status instead of a queried one. Traced through
                // PrepareAffectedFileInfo, it passes the on-disk check, matches neither Added nor
                // Modified, and is reported as "Deleted".
                TVCSStatusSet status = new TVCSStatusSet { TVCSStatus.adtVCSTS_ONDISK, TVCSStatus.adtVCSTS_DELETED };

                for (int i = 0; i < deletedFileNames.GetCount(); i++)
                {
                    var fullFilePath = deletedFileNames.GetItems(i);

                    if (string.IsNullOrEmpty(fullFilePath))
                    {
                        continue;
                    }

                    fileInfo = PrepareAffectedFileInfo(projectFolderPath, fullFilePath, status, vcsProject, vcsManager);
                    if (fileInfo != null)
                    {
                        // Skips a deleted file whose relative path, compared ignoring case, is
                        // already listed from the document pass.
                        if (!localChangesInfo.AffectedFiles.Any(item => string.Equals(item.Path, fileInfo.Path, StringComparison.OrdinalIgnoreCase)))
                        {
                            localChangesInfo.AffectedFiles.Add(fileInfo);
                        }
                    }
                }
            }

            return localChangesInfo;
        }

        /// <summary>
        /// Uses the given status, or else asks the version-control manager in the background. A
        /// file without the on-disk flag, or with none of the Added, Modified or Deleted flags,
        /// yields null. When several flags are set, Added wins over Modified, and Modified wins
        /// over Deleted.
        /// </summary>
        private AffectedProjectFileInfo PrepareAffectedFileInfo(string projectFolderPath, string fullFilePath, TVCSStatusSet? fileStatus,
            IVcsProject vcsProject, IVcsManager vcsManager)
        {
            if (!fullFilePath.StartsWith(projectFolderPath, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            var fileLocalStatus = fileStatus ?? vcsManager.BackgroundGetStatus(vcsProject, fullFilePath);

            if (!fileLocalStatus.Contains(TVCSStatus.adtVCSTS_ONDISK))
            {
                return null;
            }

            if (fileLocalStatus.Contains(TVCSStatus.adtVCSTS_ADDED))
            {
                return CreateAffectedFileInfo(projectFolderPath, fullFilePath, "Added");
            }

            if (fileLocalStatus.Contains(TVCSStatus.adtVCSTS_MODIFIED))
            {
                return CreateAffectedFileInfo(projectFolderPath, fullFilePath, "Modified");
            }

            if (fileLocalStatus.Contains(TVCSStatus.adtVCSTS_DELETED))
            {
                return CreateAffectedFileInfo(projectFolderPath, fullFilePath, "Deleted");
            }

            return null;
        }

        /// <summary>
        /// Strips the folder plus one separator character. Example: folder "C:\Work\Board" and file
        /// "C:\Work\Board\Sheets\A.SchDoc" give "Sheets\A.SchDoc".
        /// </summary>
        private AffectedProjectFileInfo CreateAffectedFileInfo(string projectFolderPath, string fullFilePath, string status)
        {
            return new AffectedProjectFileInfo
            {
                Path = fullFilePath.Substring(projectFolderPath.Length + 1),
                Status = status
            };
        }

    }
}
