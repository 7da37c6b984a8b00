/*
 * Names the kinds of location the project dialogs tell apart; the values are numbered by their
 * order.
 */
namespace Melnotro.ProjectDialogs.Interfaces.Enums
{
    public enum LocationType
    {
        Local,
        LocalProjects,
        Recent,
        SharedWithMe,
        Melnotro365,
        Connect,
        ManagedServer,
        NexusServer,
        NexusServers,
        BaikalServers,
        Vcs
    }
}
