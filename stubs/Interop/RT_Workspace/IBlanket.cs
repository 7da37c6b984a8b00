// Stand-in for the host's interop interface RT_Workspace.IBlanket.
namespace RT_Workspace
{
    public interface IBlanket : IDMObject
    {
    }
}
