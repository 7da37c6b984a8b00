// Stand-in for the host's interop interface RT_Workspace.IHarnessCoreAccess: the workspace's way to the harness core.
namespace RT_Workspace
{
    public interface IHarnessCoreAccess
    {
        object GetHarnessUtils();
    }
}
