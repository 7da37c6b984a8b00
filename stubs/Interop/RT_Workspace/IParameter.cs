// Stand-in for the host's interop interface RT_Workspace.IParameter.
namespace RT_Workspace
{
    public interface IParameter : IDMObject
    {
        string DM_FullName();
        string DM_Value();
        bool DM_IsSystemParameter();
        int DM_VariedValueItemCount();
        IVariedValueItem DM_VariedValueItems(int index);
        string DM_Name();
        void DM_SetValue(string value);
        string DM_UniqueId();
        IDMObject DM_OriginalOwner();
    }
}
