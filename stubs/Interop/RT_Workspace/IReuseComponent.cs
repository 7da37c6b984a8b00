// Stand-in for the host's interop interface RT_Workspace.IReuseComponent.
namespace RT_Workspace
{
    public interface IReuseComponent : IDMObject
    {
    }
}
