/*
 * Describes one available workspace connection by its name, id, connection type and hosting URL.
 */
using Melnotro.Comments.Contracts.Model;

namespace Melnotro.Comments.Contracts
{
    public interface IWorkspaceConnectionInfo
    {
        string Name { get; }
        string Id { get; }
        WorkspaceConnectionType Type { get; }
        string HostingUrl { get; }
    }
}
