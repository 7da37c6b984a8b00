/*
 * Supplies IDS clients for the connected workspace server: the inherited GetClient takes the URL
 * from the connection provider and the session from the session provider, unlike the global
 * variant.
 */
using Melnotro.ProjectDialogs.Interfaces;

namespace Melnotro.ProjectDialogs.AFS.Clients
{
    class IdsClientWorkspaceProvider : IdsClientProvider
    {
        public IdsClientWorkspaceProvider(ISessionProvider sessionProvider, IActiveConnectionProvider activeConnectionProvider) : base(sessionProvider, activeConnectionProvider)
        {
        }

        protected override string GetIdsServiceUrl()
        {
            return ActiveConnectionProvider.GetIdsServiceUrl();
        }

        protected override string GetSession()
        {
            return SessionProvider.GetSession();
        }
    }
}
