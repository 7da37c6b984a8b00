/*
 * Workspace connection kinds; Cloud has the value 0, so it is the default.
 */
namespace Melnotro.Comments.Contracts.Model
{
    public enum WorkspaceConnectionType
    {
        Cloud,
        Afs,
        Custom
    }
}
