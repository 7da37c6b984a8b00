// Stand-in for the host's interop interface RT_Workspace.IVariantGroupOption.
namespace RT_Workspace
{
    public interface IVariantGroupOption
    {
        IComponentVariation DM_AddComponentVariation();
        string DM_UniqueId();
        string DM_Name();
        IComponentVariation DM_FindComponentVariationByUniqueId(string uniqueId);
    }
}
