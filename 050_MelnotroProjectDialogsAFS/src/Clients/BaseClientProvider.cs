/*
 * Base for providers that create a client of type T on demand; subclasses implement GetClient from
 * the session and connection providers stored by the constructor.
 */
using Melnotro.ProjectDialogs.Interfaces;

namespace Melnotro.ProjectDialogs.AFS.Clients
{
    abstract class BaseClientProvider<T>
    {
        protected readonly ISessionProvider SessionProvider;
        protected readonly IActiveConnectionProvider ActiveConnectionProvider;

        public abstract T GetClient();

        public BaseClientProvider(ISessionProvider sessionProvider, IActiveConnectionProvider activeConnectionProvider)
        {
            SessionProvider = sessionProvider;
            ActiveConnectionProvider = activeConnectionProvider;
        }
    }
}
