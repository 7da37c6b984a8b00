// Stand-in for the host's interop interface RT_Workspace.IHarnessDefinition.
namespace RT_Workspace
{
    public interface IHarnessDefinition
    {
        int DM_GetState_EntryCount();
        string DM_GetState_Entry(int index);
    }
}
