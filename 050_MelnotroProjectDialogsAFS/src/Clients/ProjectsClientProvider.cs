/*
 * Supplies project service clients for the active server, bound to the current workspace session.
 */
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.ProjectDialogs.AFS.Clients
{
    class ProjectsClientProvider : BaseClientProvider<ProjectsClientSM>
    {
        public ProjectsClientProvider(ISessionProvider sessionProvider, IActiveConnectionProvider activeConnectionProvider) : base(sessionProvider, activeConnectionProvider)
        {
        }

        public override ProjectsClientSM GetClient()
        {
            // Without an active connection no client is built and callers receive null.
            if (!ActiveConnectionProvider.IsConnected)
            {
                return null;
            }

            return new ProjectsClientSM(ActiveConnectionProvider.GetProjectServiceUrl())
            {
                SessionID = SessionProvider.GetSession()
            };
        }
    }
}
