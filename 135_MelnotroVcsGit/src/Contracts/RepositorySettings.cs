/*
 * Passed to CreateSilently; holds only the repository location.
 */
namespace Melnotro.Vcs.Git.Contracts
{
    public class RepositorySettings
    {
        public string RepositoryLocation { get; set; }
    }
}
