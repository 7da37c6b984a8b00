// Stand-in for the host's interop interface RT_Workspace.IProjectVariant.
namespace RT_Workspace
{
    public interface IProjectVariant
    {
        IComponentVariation DM_AddComponentVariation();
        void DM_AddParameter(string name, string value);
        IComponentVariation DM_FindComponentVariationByUniqueId(string uniqueId);
        IComponentVariation DM_FindComponentVariationByUniqueIdName(string uniqueId);
        IComponentVariation DM_FindComponentVariationByDesignator(string designator);
        bool DM_AllowFabricationOutputs();
        void DM_SetAllowFabricationOutputs(bool value);
        bool DM_AllowVariationPastMask();
        void DM_SetAllowVariationPastMask(bool value);
        string DM_Description();
        void DM_SetDescription(string description);
        int DM_ParameterCount();
        IParameter DM_Parameters(int index);
        string DM_UniqueId();
        int DM_VariationCount();
        IComponentVariation DM_Variations(int index);
    }
}
