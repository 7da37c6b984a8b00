using LibGit2Sharp.Handlers;

namespace Melnotro.Vcs.Git.Services
{
    /// <summary>Hands libgit2 the credentials for a remote; AttemptLogIn counts the sign-ins tried for one operation.</summary>
    public interface ICredentialsProvider
    {
        int AttemptLogIn { get; set; }

        ICredentialsService CredentialsService { get; }

        CredentialsHandler GetCredentialsProvider(AuthOptions options);
    }
}
