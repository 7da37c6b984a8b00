// Stand-in for the host's interop interface RT_Workspace.ISignalManager.
namespace RT_Workspace
{
    public interface ISignalManager : IDMObject
    {
    }
}
