/*
 * Supplies vault service clients for the active server, bound to the current workspace session.
 */
using Melnotro.Sdk.DxpAppServer;
using Melnotro.ProjectDialogs.Interfaces;

namespace Melnotro.ProjectDialogs.AFS.Clients
{
    class VaultClientProvider : BaseClientProvider<VaultClientSM>
    {
        public VaultClientProvider(ISessionProvider sessionProvider, IActiveConnectionProvider activeConnectionProvider)
            : base(sessionProvider, activeConnectionProvider)
        {
        }

        public override VaultClientSM GetClient()
        {
            // Without an active connection no client is built and callers receive null.
            if (!ActiveConnectionProvider.IsConnected)
            {
                return null;
            }

            return new VaultClientSM(ActiveConnectionProvider.GetVaultServiceUrl())
            {
                SessionID = SessionProvider.GetSession()
            };
        }
    }
}
