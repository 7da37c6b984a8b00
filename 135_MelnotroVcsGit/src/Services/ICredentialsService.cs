using Melnotro.Vcs.Git.Contracts;

namespace Melnotro.Vcs.Git.Services
{
    /// <summary>The sign-in kept for each repository address.</summary>
    public interface ICredentialsService
    {
        AuthSettings GetAuth(string address);

        void SetAuth(string address, AuthSettings auth);
    }
}
