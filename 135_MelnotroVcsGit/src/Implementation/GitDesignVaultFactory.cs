/*
 * Builds Git design vault objects: the constructor stores the collaborators once, and each Create
 * call passes those same instances into a new GitDesignVault. The one exception is the Git
 * service, which comes from invoking the stored delegate at that moment.
 * GitPreferences.CreateDesignVault obtains its vaults through this Create method.
 */
using System;
using Melnotro.Vcs.Git.Contracts.Interfaces;
using Melnotro.Vcs.Git.Contracts.Interfaces.Dialogs;
using Melnotro.Vcs.Git.Contracts.Interfaces.Services;
using Melnotro.Vcs.Git.Services;

namespace Melnotro.Vcs.Git.Implementation
{
    public class GitDesignVaultFactory : IGitDesignVaultFactory
    {
        /// <summary>
        /// Held as a delegate rather than an instance, so a Git service is requested again for
        /// every vault Create builds instead of once at construction.
        /// </summary>
        private readonly Func<IGitService> gitServiceFactory;
        private readonly IUIFactory uiFactory;
        private readonly IGitVcsFileNamesFactory vcsFileNamesFactory;
        private readonly IFileSystemDialog fileSystemDialog;
        private readonly ICredentialsService credentialsService;
        private readonly ISettingsService settingsService;
        private readonly UserIdentityService userIdentityService;

        public GitDesignVaultFactory(IUIFactory uiFactory,
            Func<IGitService> gitServiceFactory,
            IGitVcsFileNamesFactory vcsFileNamesFactory,
            IFileSystemDialog fileSystemDialog,
            ICredentialsService credentialsService,
            ISettingsService settingsService,
            UserIdentityService userIdentityService)
        {
            this.uiFactory = uiFactory;
            this.gitServiceFactory = gitServiceFactory;
            this.vcsFileNamesFactory = vcsFileNamesFactory;
            this.fileSystemDialog = fileSystemDialog;
            this.credentialsService = credentialsService;
            this.settingsService = settingsService;
            this.userIdentityService = userIdentityService;
        }

        public IGitDesignVault Create()
        {
            // Apart from the Git service, every argument is the same object for all vaults this
            // factory creates.
            return new GitDesignVault(uiFactory,
                gitServiceFactory.Invoke(),
                vcsFileNamesFactory,
                fileSystemDialog,
                credentialsService,
                settingsService,
                userIdentityService);
        }
    }
}
