namespace Melnotro.Vcs.Git.Contracts.Interfaces
{
    /// <summary>What a Git project adds to the host's version-controlled project.</summary>
    public interface IGitVcsProject
    {
        int GetAheadCount();

        int GetBehindCount();

        int Push();

        object Internal_GetIgnoredFiles();
    }
}
