using Melnotro.Vcs.Git.Contracts;

namespace Melnotro.Vcs.Git.Services
{
    /// <summary>Which sign-in an operation needs, and for which server and project.</summary>
    public class AuthOptions
    {
        public AuthMethod AuthMethod { get; set; }

        public AccessRight AccessRight { get; set; }

        public string ServerId { get; set; }

        public string SubjectId { get; set; }

        public string ManagedProjectGUID { get; set; }
    }
}
