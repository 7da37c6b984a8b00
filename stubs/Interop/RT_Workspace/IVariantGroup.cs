// Stand-in for the host's interop interface RT_Workspace.IVariantGroup.
namespace RT_Workspace
{
    public interface IVariantGroup
    {
        IVariantGroupOption DM_AddOption(string name);
        IVariantGroupOption DM_Option(int index);
        int DM_OptionCount();
        string DM_Name();
        void DM_SetName(string name);
        string DM_ReferenceId();
        void DM_SetReferenceId(string referenceId);
        TVaraintGroupSource DM_ReferenceType();
        void DM_SetReferenceType(TVaraintGroupSource referenceType);
        int DM_MemberCount();
        string DM_Members(int index);
    }
}
