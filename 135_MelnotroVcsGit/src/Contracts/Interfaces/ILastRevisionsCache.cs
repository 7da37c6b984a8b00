using Melnotro.Vcs.Git.Contracts.Models;

namespace Melnotro.Vcs.Git.Contracts.Interfaces
{
    /// <summary>Keeps each project file's last local and remote revision, filled in the background.</summary>
    public interface ILastRevisionsCache
    {
        void AddOrUpdate(LastRevisionsInfo revisions);

        void Clear();
    }
}
