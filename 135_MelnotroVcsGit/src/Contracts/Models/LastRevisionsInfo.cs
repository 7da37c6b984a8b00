using DXP;

namespace Melnotro.Vcs.Git.Contracts.Models
{
    /// <summary>A file's newest local revision and newest revision on the remote.</summary>
    public class LastRevisionsInfo
    {
        public string FileName { get; set; }

        public IVcsRevisionInfo LastLocalRevision { get; set; }

        public IVcsRevisionInfo LastRemoteRevision { get; set; }
    }
}
