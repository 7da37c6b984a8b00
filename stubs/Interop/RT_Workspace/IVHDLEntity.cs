// Stand-in for the host's interop interface RT_Workspace.IVHDLEntity.
namespace RT_Workspace
{
    public interface IVHDLEntity
    {
    }
}
