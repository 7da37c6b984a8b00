using LibGit2Sharp;
using LibGit2Sharp.Handlers;
using Melnotro.Vcs.Git.Contracts;
using Melnotro.Vcs.Git.Services;

namespace Melnotro.Vcs.Git.Implementation.LibGit2.Auth
{
    /// <summary>
    /// Answers libgit2's credentials request with the kept sign-in; without one, the default
    /// credentials of the system are offered. Each request counts as one log-in attempt.
    /// </summary>
    internal abstract class CredentialsBase
    {
        protected CredentialsBase(ICredentialsProvider provider, AuthOptions options)
        {
            Provider = provider;
            Options = options;
        }

        protected ICredentialsProvider Provider { get; }

        protected AuthOptions Options { get; }

        protected abstract AuthSettings GetAuth(string url);

        public CredentialsHandler GetCredentialsHandler()
        {
            return (url, usernameFromUrl, types) =>
            {
                Provider.AttemptLogIn++;
                var auth = GetAuth(url);
                if (string.IsNullOrEmpty(auth?.UserName) || !types.HasFlag(SupportedCredentialTypes.UsernamePassword))
                {
                    return new DefaultCredentials();
                }

                return new UsernamePasswordCredentials { Username = auth.UserName, Password = auth.Password };
            };
        }
    }

    internal class GeneralCredentials : CredentialsBase
    {
        public GeneralCredentials(ICredentialsProvider provider, AuthOptions options) : base(provider, options)
        {
        }

        protected override AuthSettings GetAuth(string url) => Provider.CredentialsService.GetAuth(url);
    }

    /// <summary>A shared project signs in with what is kept for its server.</summary>
    internal class WipShareCredentials : CredentialsBase
    {
        public WipShareCredentials(ICredentialsProvider provider, AuthOptions options) : base(provider, options)
        {
        }

        protected override AuthSettings GetAuth(string url) => Provider.CredentialsService.GetAuth(Options.ServerId) ?? Provider.CredentialsService.GetAuth(url);
    }
}
