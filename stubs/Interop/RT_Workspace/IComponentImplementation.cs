// Stand-in for the host's interop interface RT_Workspace.IComponentImplementation.
namespace RT_Workspace
{
    public interface IComponentImplementation : IDMObject
    {
    }
}
