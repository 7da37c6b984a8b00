using System;

namespace Melnotro.Vcs.Git.Contracts
{
    /// <summary>How to sign in to one repository address.</summary>
    [Serializable]
    public class AuthSettings
    {
        public AuthMethod Method { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
