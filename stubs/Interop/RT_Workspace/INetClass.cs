// Stand-in for the host's interop interface RT_Workspace.INetClass.
namespace RT_Workspace
{
    public interface INetClass : IDMObject
    {
    }
}
