/*
 * Lists the connection states that IUserConnectionsProvider.GetState returns for a project.
 */
namespace Melnotro.Comments.Contracts
{
    public enum ConnectionState
    {
        NoLoggedIn,
        NoWorkspace,
        NotConnectionToWorkspace,
        Connected,
        LocalProject,
        NoProjectSelected,
        OfflineMode,
    }
}
