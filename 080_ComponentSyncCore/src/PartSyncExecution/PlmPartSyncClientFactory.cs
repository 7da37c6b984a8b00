/*
 * Logs into a server and returns a part sync client. It discovers the service endpoints from the
 * server address, signs in through the IDS service, then checks two feature gates: a vault
 * parameter and an allowed feature on the login result. Each failed check is logged as fatal and
 * thrown as a SynchronizationException. The returned client is bound to the session and to the
 * discovered PlmSync endpoint.
 */
using System.Linq;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.Contracts;
using ComponentSync.Core.Configuration;
using ComponentSync.Core.Execution;
using ComponentSync.Core.Resources;
using NLog;

namespace ComponentSync.Core.PartSyncExecution
{
    public static class PlmPartSyncClientFactory
    {
        private static readonly Logger Log = LogManager.GetLogger("PlmPartSyncClientFactory");

        public static PlmPartSyncClient LoginToServer(ServerInfo serverInfo)
        {
            var serviceDiscovery = new ServiceDiscovery(serverInfo.Address);
            // Discover must run before the Ids, Vault and PlmSync endpoints are read below.
            serviceDiscovery.Discover();

            if (serviceDiscovery.Ids == null)
            {
                var failureReason = string.Format(LocalizedStrings.Synchronization_Error_IdsNotAvailable, serverInfo.Address);
                Log.Fatal(failureReason);
                throw new SynchronizationException(failureReason);
            }

            var idsClient = new IDSClient(serviceDiscovery.Ids.ServiceUrl);

            Log.Info("Login to the server: " + serverInfo.Address);
            // The stored password is decrypted only when the server info marks it as encrypted.
            var password = serverInfo.IsPasswordEncrypted ? PasswordUtility.Decrypt(serverInfo.Password) : serverInfo.Password;
            var loginResult = idsClient.Login(serverInfo.UserName, password);

            var sessionId = loginResult.SessionId;
            
            //We need to check if Custom Part Provider feature is available on the Vault side 
            Log.Debug("Checking SupplyChainCustomSources feature availability...");
            // The lambda hands the login's session id to the vault client whenever it needs one.
            var vaultClient = new VaultClient(serviceDiscovery.Vault.ServiceUrl, () => sessionId);
            // The vault info parameters must contain exactly "SupplyChainCustomSources=True". Any
            // other value fails the login.
            var isCustomSourceAllowed = vaultClient.GetVaultInfo().Parameters.Contains("SupplyChainCustomSources=True");
            if (!isCustomSourceAllowed)
            {
                var failureReason = string.Format(LocalizedStrings.Synchronization_Error_PartSyncFeatureIsNotSupported, serverInfo.Address);
                Log.Fatal(failureReason);
                throw new SynchronizationException(failureReason);
            }
            
            //We need to check if the ids license server has getCustomPartProvider feature allowed
            if (!loginResult.AllowedFeatures.Contains("Melnotro_AFS_Custom_Part_Providers"))
            {
                var failureReason = string.Format(LocalizedStrings.Synchronization_Error_PartSyncFeatureIsNotAllowed, serverInfo.Address);
                Log.Fatal(failureReason);
                throw new SynchronizationException(failureReason);
            }

            var plmSyncServiceUrl = serviceDiscovery.PlmSync.ServiceUrl;
            // The client gets the IDS session, the discovered sync endpoint and the version string
            // "1.0".
            return new PlmPartSyncClient(idsClient.SessionID, plmSyncServiceUrl, "1.0");
        }
    }
}
