// Stand-in for the host's interop interface RT_Workspace.IHarnessDefinitionList.
namespace RT_Workspace
{
    public interface IHarnessDefinitionList
    {
        void DM_LoadHarnessDefinitions();
        IHarnessDefinition DM_GetState_HarnessDefinition_ByType(string harnessType);
    }
}
