/*
 * Lists the sign-in methods for a repository; AccessRight is a flag set, so Read | Update gives 3.
 */
namespace Melnotro.Vcs.Git.Contracts
{
    public enum AuthMethod
    {
        UsernamePassword,
        BearerToken,
        Bitbucket,
        WipCredentials
    }

    [System.Flags]
    public enum AccessRight
    {
        Read = 1,
        Update = 2
    }
}
