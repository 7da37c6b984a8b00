/*
 * Supplies product and path defaults: build and product name, root, registry, document and viewer
 * locations, and readers and writers for server preferences.
 */
using Melnotro.Edp.Interfaces.WorkspaceManager;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IDefaultsProvider
    {
        string CurrentProductFullBuild();

        string GetProductName();

        string GetRootFolderPath();

        string GetDesignExplorerRegistryPath();

        string GetProjectWorkingCopyDir(string userGuid, string managedProjectGUID);

        /// <summary>
        /// Takes an IManagedProject with a proposed directory and returns a string, while
        /// GetProjectWorkingCopyDir works from a user GUID and project GUID alone.
        /// </summary>
        string CoerceProjectWorkingCopyDir(IManagedProject project, string workingCopyDir);

        bool GetInTestMode();

        IServerPreferencesReader GetOptionsReader();

        IServerPreferencesWriter GetOptionsWriter();

        string GetDefaultDocumentPath();

        string GetMelnotroViewerUrl();

        string GetMelnotroViewerApiUrl();
    }
}
