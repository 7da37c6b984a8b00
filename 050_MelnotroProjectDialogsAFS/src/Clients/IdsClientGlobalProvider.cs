/*
 * Supplies IDS clients for the global IDS service: the inherited GetClient takes both the service
 * URL and the session ID from the connection provider's global values, not from the session
 * provider.
 */
using Melnotro.ProjectDialogs.Interfaces;

namespace Melnotro.ProjectDialogs.AFS.Clients
{
    class IdsClientGlobalProvider : IdsClientProvider
    {
        public IdsClientGlobalProvider(ISessionProvider sessionProvider, IActiveConnectionProvider activeConnectionProvider)
            : base(sessionProvider, activeConnectionProvider)
        {
        }

        protected override string GetIdsServiceUrl()
        {
            return ActiveConnectionProvider.GetGlobalIdsServiceUrl();
        }

        protected override string GetSession()
        {
            return ActiveConnectionProvider.GlobalSessionId;
        }
    }
}
