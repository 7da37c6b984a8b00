/*
 * Declares the connection operations the explorer uses: state checks for connection, login,
 * workspace licence and loading, plus actions that add workspaces, log in to workspaces or
 * on-premises vaults, sign in or up, and open web pages.
 */
namespace VaultExplorer.ServerConnection.Datalayer.Abstractions
{
    public interface IServerConnectionManager
    {
        bool IsConnected { get; }

        bool IsLoggedIn { get; }

        bool IsWorkspaceAccountLicenseAvailable { get; }

        bool IsWorkspaceLoaded { get; }

        string GetServerName();

        void AddNewWorkspace();

        bool IsAnyServer();

        bool IsAvailableWorkspace();

        void LoginToWorkspace(string workspaceId);

        void LoginOnPremServer(string vaultGuid, string vaultHrid);

        void SignIn();

        void SignUp();

        void OpenA365LearnMorePage(string path);

        void LoginWithUi();

        void Dispose();
    }
}
