// Stand-in for the host's interop enum RT_Workspace.TVaraintGroupSource.
namespace RT_Workspace
{
    public enum TVaraintGroupSource
    {
        eVarGroupSource_Parameter,
        eVarGroupSource_ECO,
        eVarGroupSource_PVOption,
        eVaraintGroupSourceComponentClass,
        eVaraintGroupSourceDesignFile,
        eVaraintGroupSourceSheetSymbol
    }
}
