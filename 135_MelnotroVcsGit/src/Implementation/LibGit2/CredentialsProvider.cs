/*
 * Builds a LibGit2Sharp credentials callback for an AuthOptions value. It picks one of two
 * credentials classes by auth method, hands it this provider, and returns that object's handler.
 */
using LibGit2Sharp.Handlers;
using Melnotro.Vcs.Git.Implementation.LibGit2.Auth;
using Melnotro.Vcs.Git.Services;

namespace Melnotro.Vcs.Git.Implementation.LibGit2
{
    internal class CredentialsProvider : ICredentialsProvider
    {
        public CredentialsProvider(ICredentialsService credentialsService)
        {
            CredentialsService = credentialsService;
        }

        public int AttemptLogIn { get; set; }

        public ICredentialsService CredentialsService { get; }

        public CredentialsHandler GetCredentialsProvider(AuthOptions options)
        {
            CredentialsBase baseCredentials = null;
            // Only WipCredentials selects WipShareCredentials; every other auth method falls
            // through to GeneralCredentials.
            if (options.AuthMethod == Contracts.AuthMethod.WipCredentials)
            {
                baseCredentials = new WipShareCredentials(this, options);
            }
            else
            {
                baseCredentials = new GeneralCredentials(this, options);
            }
            return baseCredentials.GetCredentialsHandler();
        }
    }
}
