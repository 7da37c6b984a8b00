// Stand-in for the host's interop interface RT_Workspace.INetLabel.
namespace RT_Workspace
{
    public interface INetLabel : INetItem
    {
    }
}
