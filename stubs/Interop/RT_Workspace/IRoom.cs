// Stand-in for the host's interop interface RT_Workspace.IRoom.
namespace RT_Workspace
{
    public interface IRoom : IDMObject
    {
    }
}
