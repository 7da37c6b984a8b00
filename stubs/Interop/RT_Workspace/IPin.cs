// Stand-in for the host's interop interface RT_Workspace.IPin.
namespace RT_Workspace
{
    public interface IPin : INetItem
    {
    }
}
