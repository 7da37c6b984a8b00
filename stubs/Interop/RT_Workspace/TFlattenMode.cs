// Stand-in for the host's interop enum RT_Workspace.TFlattenMode.
namespace RT_Workspace
{
    // The net identifier scope: the names below that the tree's callers use for one scope share one value.
    public enum TFlattenMode
    {
        eMode_Definition,
        eFM_Default = eMode_Definition,
        eFM_Off = 2,
        // Automatic: detected from the sheets.
        FlattenMode_NONE = eMode_Definition,
        eFLAT_AUTO = eMode_Definition,
        // Flat: ports are global.
        FlattenMode_BY_SHEET_SYMBOL_PATH = 3,
        PROJECT_REUSE_BLOCKS = FlattenMode_BY_SHEET_SYMBOL_PATH,
        TFlattenMode_ProjectScope = FlattenMode_BY_SHEET_SYMBOL_PATH,
        // Hierarchical: sheet entries to ports, power objects global.
        FlattenMode_UNIQUELY = 4,
        FLATTEN_HIERARCHY = FlattenMode_UNIQUELY,
        TFlattenMode_BranchScope = FlattenMode_UNIQUELY,
        eFlattenedHierarchy = FlattenMode_UNIQUELY,
        // Global: net labels and ports are global.
        FlattenMode_FULL = 5,
        DESIGN_REUSE_BLOCKS = FlattenMode_FULL,
        TFlattenMode_WorkspaceScope = FlattenMode_FULL,
        FLATTEN_MODE_CONNECTIVITY = FlattenMode_FULL,
        // Strict hierarchical: sheet entries to ports, power objects local.
        NONE = 6,
        TFlattenMode_LocalScope = NONE,
        eFMuniqueID = NONE
    }
}
