/*
 * Immutable name, Id and WorkspaceConnectionType set once by the constructor;
 * IActiveConnectionProvider returns arrays of these from GetWorkspaces and GetAfsServers.
 */
using System;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class WorkspaceConnectionInfo
    {
        public WorkspaceConnectionInfo (
            string name, 
            string id,
            WorkspaceConnectionType type)
        {
            Name = name;
            Id = id;
            Type = type;
        }
        public string Name { get; }
        public string Id { get; }
        public WorkspaceConnectionType Type { get; }
    }
}
