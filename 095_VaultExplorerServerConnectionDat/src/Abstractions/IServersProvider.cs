/*
 * Lists the servers a user can pick and reports whether any server or cloud workspace exists.
 */
using System.Collections.Generic;
using VaultExplorer.ServerConnection.Datalayer.Data;

namespace VaultExplorer.ServerConnection.Datalayer.Abstractions
{
    public interface IServersProvider
    {
        List<ServerInfo> GetAvailableServers();

        bool IsAnyAvailableServer { get; }

        bool IsAvailableWorkspace { get; }
    }
}
