/*
 * A Git vault entry of the preferences: plain getter and setter pairs keep its name, address,
 * activation, repository type and creation kind, and Status checks the address through the
 * credentials and Git services. The sign-in chosen by Status stays in Auth, so a later check
 * reuses it when the credentials service has none for the address.
 */
using DXP;
using Melnotro.Vcs.Git.Contracts;
using Melnotro.Vcs.Git.Contracts.Interfaces;
using Melnotro.Vcs.Git.Contracts.Interfaces.Dialogs;
using Melnotro.Vcs.Git.Contracts.Interfaces.Services;
using Melnotro.Vcs.Git.Services;

namespace Melnotro.Vcs.Git.Implementation
{
    /// <summary>A Git repository location of the preferences, with the sign-in it takes.</summary>
    public class GitDesignVault : IGitDesignVault
    {
        private readonly IGitService gitService;
        private readonly ICredentialsService credentialsService;
        private string name = string.Empty;
        /// <summary>
        /// New entries start activated, with the btRepository_HostedEgis type and the user creation
        /// kind, until the setters change them.
        /// </summary>
        private bool activated = true;
        private TRepositoryType repositoryType = TRepositoryType.btRepository_HostedEgis;
        private TCreateKind createKind = TCreateKind.eCreateKind_User;

        public GitDesignVault(IUIFactory uiFactory, IGitService gitService, IGitVcsFileNamesFactory vcsFileNamesFactory,
            IFileSystemDialog fileSystemDialog, ICredentialsService credentialsService, ISettingsService settingsService,
            UserIdentityService userIdentityService)
        {
            this.gitService = gitService;
            this.credentialsService = credentialsService;
        }

        public string RepositoryAddress { get; set; } = string.Empty;

        public AuthSettings Auth { get; set; }

        public string GetName() => name;
        public void SetName(string value) => name = value;
        public string GetRepositoryAddress() => RepositoryAddress;
        /// <summary>
        /// A null address is stored as empty, so this setter never leaves RepositoryAddress null.
        /// </summary>
        public void SetRepositoryAddress(string value) => RepositoryAddress = value ?? string.Empty;
        public bool GetActivated() => activated;
        public void SetActivated(bool value) => activated = value;
        public TRepositoryType GetRepositoryType() => repositoryType;
        public void SetRepositoryType(TRepositoryType value) => repositoryType = value;
        /// <summary>
        /// Gives the same repository type as its enum value's integer.
        /// </summary>
        public int Internal_GetRepositoryType() => (int)repositoryType;
        public TCreateKind GetCreateKindKind() => createKind;
        public void SetCreateKindKind(TCreateKind value) => createKind = value;
        /// <summary>
        /// Fixed: the entry reports the Git provider whatever its other settings.
        /// </summary>
        public TVCSProviderType Internal_GetProviderType() => TVCSProviderType.VCSProviderType_Git;

        /// <summary>
        /// Takes the sign-in kept for the address and tries the repository with it; empty when it
        /// answers, else the reason it does not.
        /// </summary>
        public string Status()
        {
            // Prefers the sign-in stored for this address, then the one already in Auth, and only
            // when both are null starts a new UsernamePassword setting; with nothing stored and
            // Auth null, the check runs with that new setting.
            Auth = credentialsService.GetAuth(RepositoryAddress) ?? Auth ?? new AuthSettings { Method = AuthMethod.UsernamePassword };
            // Passes silentMode as true and no project, since Status works from the address alone.
            var result = gitService.GetTestConnectionResult(Auth, RepositoryAddress, true, null);
            return result.IsSuccess ? string.Empty : result.Message;
        }
    }
}
