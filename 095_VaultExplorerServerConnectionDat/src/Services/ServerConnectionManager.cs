/*
 * Manages sign-in and connections to vault servers by sending named "EDMSInterface:" messages,
 * with string parameters, to the client's current view. Availability checks go to the injected
 * IServersProvider. Workspace data and licence state come from the AFS manager. The DXP server
 * manager is resolved lazily and is needed only for the enterprise vault name.
 */
using System;
using System.Linq;
using DXP;
using EDP;
using VaultExplorer.Common.Managers;
using VaultExplorer.ServerConnection.Datalayer.Abstractions;

namespace VaultExplorer.ServerConnection.Datalayer.Services
{
    public class ServerConnectionManager : IDisposable, IServerConnectionManager
    {
        private readonly IServersProvider serversProvider;

        /// <summary>
        /// Created on first use and then cached. If the manager is missing, the thrown exception is
        /// cached too, so later calls to GetServerName throw the same error again.
        /// </summary>
        private readonly Lazy<IEDMS_DXPServerManager> dxpServerManager = new Lazy<IEDMS_DXPServerManager>(() =>
        {
            var manager = EDP.Utils.GetDXPServerManager();
            if (manager == null)
            {
                throw new Exception("EDMS_DXPServerManager is not available.");
            }

            return manager;
        });

        public ServerConnectionManager(IServersProvider serversProvider)
        {
            this.serversProvider = serversProvider;
        }

        public IEDMS_AFSManager AfsMAnager => EDP.Utils.GetAFSManager();

        private IEDMS_DXPServerManager DxpServerManager => dxpServerManager.Value;

        /// <summary>
        /// Releases nothing; it only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public bool IsConnected
        {
            get
            {
                // Unlike the lazy field, this looks the manager up each time and reports not
                // connected when it is missing.
                var serverManager = EDP.Utils.GetDXPServerManager();
                return serverManager?.IsConnected() ?? false;
            }
        }

        /// <summary>
        /// Reports false when the client has no portal.
        /// </summary>
        public bool IsLoggedIn => GlobalVars.Client.GetDXPMelnotroPortal()?.LoggedIn() ?? false;

        public string GetServerName()
        {
            // Forces the lazy DXP manager, so this can throw where IsConnected would just return
            // false.
            var vault = GetEnterpriseVault();

            return vault?.GetHRID();
        }

        public void AddNewWorkspace()
        {
            AfsMAnager?.AddNewWorkspace();
        }

        public bool IsAnyServer()
        {
            return serversProvider.IsAnyAvailableServer;
        }

        public bool IsAvailableWorkspace()
        {
            return serversProvider.IsAvailableWorkspace;
        }

        public bool IsWorkspaceAccountLicenseAvailable => AfsMAnager?.IsWorkspaceAccountLicenseAvailable() ?? false;

        public bool IsWorkspaceLoaded => AfsMAnager?.GetIsWorkspacesLoaded() ?? false;

        /// <summary>
        /// An unknown or unmatched id does nothing. Otherwise the name, hosting URL, portal user
        /// and session handle are packed into one parameter string for the login message.
        /// </summary>
        public void LoginToWorkspace(string workspaceId)
        {
            var info = GetWorkspaceInfoById(workspaceId);
            if (info != null)
            {
                var parameters = string.Empty;
                DXP.Utils.SetParamterValue(ref parameters, "Name", info.GetName());
                DXP.Utils.SetParamterValue(ref parameters, "Url", info.GetHostingUrl());
                DXP.Utils.SetParamterValue(ref parameters, "UserName", GlobalVars.Client.GetDXPMelnotroPortal().UserName());
                DXP.Utils.SetParamterValue(ref parameters, "Session", "*IDSGS*" + GlobalVars.Client.GetDXPMelnotroPortal().PortalSessionHandle());
                SendMessage("EDMSInterface:LoginWorkspace", parameters);
            }
        }

        /// <summary>
        /// Both values are passed through unchanged, with no lookup or check against the known
        /// vaults.
        /// </summary>
        public void LoginOnPremServer(string vaultGuid, string vaultHrid)
        {
            string parameters = string.Empty;
            DXP.Utils.SetParamterValue(ref parameters, "VaultGUID", vaultGuid);
            DXP.Utils.SetParamterValue(ref parameters, "VaultHRID", vaultHrid);
            SendMessage("EDMSInterface:LoginOnPremServer", parameters);
        }

        public void SignIn()
        {
            SendMessage("EDMSInterface:Signin", null);
        }

        public void SignUp()
        {
            // Does nothing when there is no portal or no "A365SignUp" URL is configured.
            var signupUrl = GlobalVars.Client.GetDXPMelnotroPortal()?.GetPRT_GlobalServiceUrl("A365SignUp");
            if (!string.IsNullOrEmpty(signupUrl))
            {
                signupUrl.SafeStartProcess();
            }
        }

        public void OpenA365LearnMorePage(string path)
        {
            // The base address comes from the "URLs"/"Melnotro365" product entry. When it is
            // missing or empty, nothing opens.
            GlobalVars.Client.ProductInfo().TryGetValue("URLs", "Melnotro365", out var a365WebUrl);

            if (string.IsNullOrEmpty(a365WebUrl))
            {
                return;
            }

            // A value that is not an absolute URI makes this constructor throw.
            var url = new Uri(a365WebUrl);
            if (!string.IsNullOrEmpty(path))
            {
                url = url.Append(path);
            }

            // Rebuilds the address from its parts in escaped form before it is started as a
            // process.
            var escapedUrl = url.GetComponents(
                UriComponents.Scheme
                | UriComponents.UserInfo
                | UriComponents.Host
                | UriComponents.Port
                | UriComponents.Path
                | UriComponents.Query
                | UriComponents.Fragment, UriFormat.UriEscaped);

            if (!string.IsNullOrEmpty(escapedUrl))
            {
                escapedUrl.SafeStartProcess();
            }
        }

        public void LoginWithUi()
        {
            SendMessage("EDMSInterface:LoginWithUI", null);
        }

        /// <summary>
        /// Matches on the subscription GUID, ignoring case, and returns the first match. Returns
        /// null when there is no manager or no match.
        /// </summary>
        private IEDMS_UserWorkspaceInfo GetWorkspaceInfoById(string id)
        {
            var collection = AfsMAnager?.GetWorkspaces();

            if (collection != null)
            {
                for (var i = 0; i < collection.GetCount(); i++)
                {
                    var info = (IEDMS_UserWorkspaceInfo) collection.Get(i);

                    if (string.Equals(id, info.GetSpaceSubscriptionGuid(), StringComparison.OrdinalIgnoreCase))
                    {
                        return info;
                    }
                }
            }

            return null;
        }

        private void SendMessage(string message, string parameters)
        {
            // Without a client, the message is silently dropped.
            if (GlobalVars.Client == null)
            {
                return;
            }

            var view = GlobalVars.Client.GetCurrentView();
            // The parameters go by reference, but any value the client writes back is discarded
            // here.
            GlobalVars.Client.SendMessage(message, ref parameters, view);
        }

        private IEDMS_Vault GetEnterpriseVault()
        {
            return DxpServerManager.GetEnterpriseVault();
        }
    }
}
