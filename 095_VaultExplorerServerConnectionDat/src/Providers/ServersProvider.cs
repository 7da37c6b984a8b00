/*
 * Builds ServerInfo lists from the AFS manager returned by EDP.Utils. Cloud workspaces are added
 * first, then on-premises vaults. Each vault is added disabled, with its service URL, and a
 * background task later swaps in the catalog URL and enables it. Every query fetches the manager
 * and its collections again; nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DXP;
using EDP;
using VaultExplorer.Common.Managers;
using VaultExplorer.ServerConnection.Datalayer.Abstractions;
using VaultExplorer.ServerConnection.Datalayer.Data;

namespace VaultExplorer.ServerConnection.Datalayer.Providers
{
    public class ServersProvider : IServersProvider
    {
        /// <summary>
        /// Looked up on every access, so each method may see a different manager or none.
        /// </summary>
        public IEDMS_AFSManager AfsMAnager => EDP.Utils.GetAFSManager();

        public List<ServerInfo> GetWorkspaces()
        {
            var workspaceInfos = new List<ServerInfo>();

            // A missing manager or collection gives an empty list instead of an error.
            var collectionInfo = AfsMAnager?.GetWorkspaces();

            if (collectionInfo != null)
            {
                for (var i = 0; i < collectionInfo.GetCount(); i++)
                {
                    var workspaces = (IEDMS_UserWorkspaceInfo) collectionInfo.Get(i);
                    var newServer = new ServerInfo(workspaces.GetName(), workspaces.GetSpaceSubscriptionGuid(),
                        workspaces.GetHostingUrl(), ServerType.Cloud);
                    workspaceInfos.Add(newServer);
                }
            }

            return workspaceInfos;
        }

        public List<ServerInfo> GetAfsServers()
        {
            var servers = new List<ServerInfo>();

            var collectionServers = AfsMAnager?.GetOnPremServers();
            if (collectionServers != null)
            {
                for (var i = 0; i < collectionServers.GetCount(); i++)
                {
                    try
                    {
                        // A failed cast or property read skips only this vault; the rest of the
                        // loop carries on.
                        var premServer = (IEDMS_Vault) collectionServers.Get(i);
                        var serverInfo = new ServerInfo(premServer.GetHRID(), premServer.GetVaultGUID(),
                            premServer.GetServiceURL(), ServerType.Afs, false);

                        // Runs after this method returns, so callers first get the entry disabled
                        // with the service URL. Enabled then changes on a thread-pool thread, and
                        // OnEnabledChanged fires there.
                        Task.Run(() =>
                        {
                            try
                            {
                                serverInfo.Url = premServer.GetCatalogURL();
                                serverInfo.Enabled = true;
                            }
                            catch (Exception e)
                            {
                                // On failure the entry stays disabled and keeps its service URL.
                                Logger.Warn(e, $"Unable to get CatalogURL from server {premServer.GetServiceURL()} ({premServer.GetVaultGUID()})");
                            }
                        });

                        servers.Add(serverInfo);
                    }
                    catch (Exception e)
                    {
                        Logger.Warn(e, "Unable to add server to list");
                    }
                }
            }

            return servers;
        }

        public List<ServerInfo> GetAvailableServers()
        {
            try
            {
                // Workspaces come first, so they lead the combined list.
                var servers = GetWorkspaces();
                servers.AddRange(GetAfsServers());
                return servers;
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Unable to get servers list");
            }

            return new List<ServerInfo>();
        }

        public bool IsAnyAvailableServer
        {
            get
            {
                var collectionInfo = AfsMAnager?.GetWorkspaces();
                // A null count compares as false, so a missing manager or collection counts as no
                // servers. Workspaces are checked first, and vaults are queried only when there
                // are none.
                if (collectionInfo?.GetCount() > 0)
                {
                    return true;
                }

                var collectionServers = AfsMAnager?.GetOnPremServers();

                return collectionServers?.GetCount() > 0;
            }
        }

        public bool IsAvailableWorkspace
        {
            get
            {
                var collectionInfo = AfsMAnager?.GetWorkspaces();
                return collectionInfo?.GetCount() > 0;
            }
        }
    }
}
