using System;
using System.Linq;
using VaultExplorer.ServerConnection.Datalayer.Providers;
using VaultExplorer.ServerConnection.Datalayer.Services;

namespace ProjectHistory.Connection
{
    /// <summary>
    /// The project's server among the workspaces and on-site servers the user can reach, and the logins to it,
    /// through the vault explorer's server list and connection manager.
    /// </summary>
    internal class DxpHelper
    {
        private readonly ServersProvider serversProvider = new ServersProvider();
        private readonly ServerConnectionManager connectionManager;

        private DxpHelper()
        {
            connectionManager = new ServerConnectionManager(serversProvider);
        }

        public static DxpHelper Instance { get; } = new DxpHelper();

        /// <summary>
        /// The server whose id is the GUID, ignoring case; false when the user can reach none such.
        /// </summary>
        public bool TryGetServerConnectionInfo(string serverGuid, out IWorkspaceConnectionInfo connectionInfo)
        {
            connectionInfo = serversProvider.GetAvailableServers()
                .FirstOrDefault(server => string.Equals(server.Id, serverGuid, StringComparison.OrdinalIgnoreCase));
            return connectionInfo != null;
        }

        public void LoginToWorkspace(IWorkspaceConnectionInfo connectionInfo)
        {
            connectionManager.LoginToWorkspace(connectionInfo.Id);
        }

        public void LoginOnPremServer(string serverGuid, string serverName)
        {
            connectionManager.LoginOnPremServer(serverGuid, serverName);
        }
    }
}
