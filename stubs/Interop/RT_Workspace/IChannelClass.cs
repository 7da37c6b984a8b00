// Stand-in for the host's interop interface RT_Workspace.IChannelClass.
namespace RT_Workspace
{
    public interface IChannelClass : IDMObject
    {
    }
}
