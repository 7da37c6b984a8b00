// Stand-in for the host's interop interface RT_Workspace.ISignalHarnessProject.
namespace RT_Workspace
{
    public interface ISignalHarnessProject
    {
        IHarnessDefinitionList DM_GetHarnessDefinitionList();
    }
}
