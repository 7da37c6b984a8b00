using Melnotro.Vcs.Git.Contracts.Interfaces;
using Melnotro.Vcs.Git.Services;

namespace Melnotro.Vcs.Git.Implementation.LibGit2
{
    /// <summary>Asks the user for a new sign-in after the remote refused the kept one.</summary>
    internal class AuthHandler
    {
        private readonly IUIFactory uiFactory;
        private readonly ICredentialsService credentialsService;

        public AuthHandler(IUIFactory uiFactory, ICredentialsService credentialsService)
        {
            this.uiFactory = uiFactory;
            this.credentialsService = credentialsService;
        }

        /// <summary>False in silent mode, without an address, or when the user cancels.</summary>
        public bool RequestNewCredentials(string address, bool silentMode)
        {
            if (silentMode || string.IsNullOrEmpty(address))
            {
                return false;
            }

            var auth = uiFactory.RequestCredentials(address);
            if (auth == null)
            {
                return false;
            }

            credentialsService.SetAuth(address, auth);
            return true;
        }
    }
}
