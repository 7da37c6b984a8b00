/*
 * Answers the dialogs' questions about the host environment by forwarding each call to the host's
 * global objects: build string, document and registry paths, test mode, product name and viewer
 * service URLs. It also hands out adapters for reading and writing server options. The options
 * reader, the options writer and the server manager are each built lazily on first use. After
 * that, each one is reused for the life of the instance, so later calls share one object.
 * Working-copy lookups go through the server manager's projects service.
 */
using System;
using System.IO;
using Melnotro.ProjectDialogs.Interfaces;

namespace Melnotro.ProjectDialogs.X2
{
    internal class DefaultsProvider : IDefaultsProvider
    {
        /// <summary>
        /// Server name shared by the options reader and writer, so both address the same settings
        /// store.
        /// </summary>
        private const string WorkspaceManageServerName = "WorkspaceManager";

        public string CurrentProductFullBuild()
        {
            return DXP.GlobalVars.ClientApi.GetCurrentProductFullBuild();
        }

        public string GetRootFolderPath()
        {
            return DXP.GlobalVars.DXPWorkspacePreferences.GetDefaultDocumentPath();
        }

        public string GetDesignExplorerRegistryPath()
        {
            return DXP.GlobalVars.Client.GetClientAPI().SpecialKey_SoftwareMelnotroAppDXP();
        }

        /// <summary>
        /// Returns the stored local path only if the lookup succeeds, the path is non-empty and the
        /// folder still exists on disk. In every other case it returns string.Empty, never null.
        /// </summary>
        public string GetProjectWorkingCopyDir(string userGuid, string managedProjectGUID)
        {
            string workingCopyDir;
            if (DXPServerManager.GetProjectsService().GetPreferences().GetManagedProjectLocalPath(userGuid, managedProjectGUID, out workingCopyDir) && !string.IsNullOrEmpty(workingCopyDir) && Directory.Exists(workingCopyDir))
                return workingCopyDir;
            return string.Empty;
        }

        public string CoerceProjectWorkingCopyDir(IManagedProject project, string workingCopyDir)
        {
            return EDP.GlobalVars.WorkspaceHelper.CoerceProjectWorkingCopyDir(project.Guid, project.ProjectHRID, project.ProjectType, workingCopyDir);
        }

        public bool GetInTestMode()
        {
            return DXP.GlobalVars.Client.InTestMode();
        }

        /// <summary>
        /// A failure to obtain the manager surfaces on first access. Because Lazy caches an
        /// exception thrown by its factory, every later access rethrows that same exception.
        /// </summary>
        private Rt_EDMS.IEDMS_DXPServerManager DXPServerManager
        {
            get { return dxpServerManager.Value; }
        }

        readonly Lazy<IServerPreferencesReader> optionsReader = new Lazy<IServerPreferencesReader>(
            () =>
            {
                var reader = DXP.Utils.ServerOptionsReader(WorkspaceManageServerName, false);
                return new OptionsReaderWrapper(reader);
            });

        readonly Lazy<IServerPreferencesWriter> optionsWriter = new Lazy<IServerPreferencesWriter>(
            () =>
            {
                var writer = DXP.Utils.ServerOptionsWriter(WorkspaceManageServerName, false);
                return new OptionsWriterWrapper(writer);
            });

        readonly Lazy<Rt_EDMS.IEDMS_DXPServerManager> dxpServerManager = new Lazy<Rt_EDMS.IEDMS_DXPServerManager>(
            () =>
            {
                var dxpServerManager = EDP.Utils.GetDXPServerManager();
                if (dxpServerManager == null)
                    throw new Exception("EDMS_DXPServerManager is not available.");
                return dxpServerManager;
            });

        public IServerPreferencesReader GetOptionsReader()
        {
            return optionsReader.Value;
        }

        public IServerPreferencesWriter GetOptionsWriter()
        {
            return optionsWriter.Value;
        }

        /// <summary>
        /// The null-conditional chain returns null instead of throwing when no workspace or
        /// preferences object is available.
        /// </summary>
        public string GetDefaultDocumentPath()
        {
            return DXP.GlobalVars.Client.GetDXPWorkspace()?.DM_Preferences()?.GetDefaultDocumentPath();
        }

        const string MelnotroViewer = "MelnotroViewer";
        const string MelnotroViewerApi = "MelnotroViewerApi";

        public string GetMelnotroViewerUrl()
        {
            return DXP.GlobalVars.Portal.GetPRT_GlobalServiceUrl(MelnotroViewer);
        }
        
        public string GetMelnotroViewerApiUrl()
        {
            return DXP.GlobalVars.Portal.GetPRT_GlobalServiceUrl(MelnotroViewerApi);
        }

        public string GetProductName()
        {
            return DXP.GlobalVars.Client.GetProductName();
        }
    }
}
