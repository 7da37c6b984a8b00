// Stand-in for the host's interop interface RT_Workspace.IDMObject.
namespace RT_Workspace
{
    public interface IDMObject
    {
        TWorkspaceObjectId DM_ObjectKind();
        string DM_ObjectKindString();
        string DM_LongDescriptorString();
        string DM_SchHandle();
        string DM_PcbHandle();
        int DM_ParameterCount();
        IParameter DM_Parameters(int index);
        string DM_ShortDescriptorString();
        string DM_OwnerDocumentName();
        IDocument DM_OwnerDocument();
        string DM_OwnerDocumentFullPath();
        string DM_CalculateParameterValue(IParameter parameter);
        IParameter DM_GetParameterByName(string name);
    }
}
