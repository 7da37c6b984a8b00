using System.Runtime.InteropServices;
using Melnotro.Vcs.Git;
using Melnotro.Vcs.Git.Contracts.Interfaces.Services;
using Melnotro.Vcs.Git.Implementation;
using Melnotro.Vcs.Git.Implementation.LibGit2;
using Melnotro.Vcs.Git.Services;
using Melnotro.Vcs.Git.UI;

namespace CSharpProviderFactory_Plugin
{
    /// <summary>
    /// The host's start of the Git provider. Each call gives a project with its own Git service; the preferences
    /// (the design vaults, read from the host's options on the first call), credentials, dialogs and the user's
    /// identity are the provider's, shared by its projects.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ProviderFactory_Plugin : IProviderFactory_Plugin
    {
        private readonly UIFactory uiFactory = new UIFactory();
        private readonly GitVcsFileNamesFactory fileNamesFactory = new GitVcsFileNamesFactory();
        private readonly FileSystemService fileSystemService = new FileSystemService();
        private readonly CredentialsService credentialsService = new CredentialsService();
        private readonly UserIdentityService userIdentityService = new UserIdentityService();
        private DXP.IClient client;

        internal GitPreferences Preferences { get; private set; }

        internal IGitService NewGitService() => new LibGitService(client, new CredentialsProvider(credentialsService), uiFactory,
            credentialsService, userIdentityService, fileSystemService, fileNamesFactory);

        public object InvokeProviderFactory(DXP.IClient client)
        {
            this.client = client;
            if (Preferences == null)
                Preferences = new GitPreferences(new GitDesignVaultFactory(uiFactory, NewGitService, fileNamesFactory, null, credentialsService, null, userIdentityService));
            return new GitVcsProject(Preferences, NewGitService(), fileSystemService, fileNamesFactory, uiFactory, credentialsService, userIdentityService);
        }
    }
}
