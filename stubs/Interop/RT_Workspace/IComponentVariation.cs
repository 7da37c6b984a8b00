// Stand-in for the host's interop interface RT_Workspace.IComponentVariation.
namespace RT_Workspace
{
    public interface IComponentVariation
    {
        IParameterVariation DM_AddParameterVariation();
        IComponentLibraryLink DM_AlternateLibraryLink();
        string DM_PhysicalDesignator();
        void DM_SetPhysicalDesignator(string designator);
        string DM_ReferenceGroupOption();
        void DM_SetReferenceGroupOption(string optionId);
        void DM_SetUniqueId(string uniqueId);
        TVariationKind DM_VariationKind();
        string DM_AlternatePart();
        void DM_SetVariationKindWithNoCompilation(TVariationKind kind);
        int DM_VariationCount();
        IParameterVariation DM_Variations(int index);
        string DM_UniqueId();
        IParameterVariation DM_FindParameterVariation(string parameterName);
    }
}
