// Stand-in for the host's interop interface RT_Workspace.IVariantManager.
namespace RT_Workspace
{
    public interface IVariantManager
    {
        IVariantGroup DM_AddGroup();
        IProjectVariant DM_AddVariant();
        IProjectVariant DM_CurrentProjectVariant();
        IProjectVariant DM_FindProjectVariant(string description);
        IVariantGroup DM_Group(int index);
        int DM_GroupCount();
        void DM_RemoveGroup(int index);
        void DM_RemoveVariant(int index);
        IProjectVariant DM_Variant(int index);
        int DM_VariantCount();
    }
}
