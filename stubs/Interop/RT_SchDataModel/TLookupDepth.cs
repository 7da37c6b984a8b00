// Stand-in for the host's interop enum RT_SchDataModel.TLookupDepth.
namespace RT_SchDataModel
{
    public enum TLookupDepth
    {
        EDEPTH_SUBITEM,
        EDEPTH_ALLDESCENDENTS,
        TLookupDepth_None,
        TLookupDepth_AllChildren,
        TLookupDepth_RootAndAllPorts,
        eSingleLevel,
        eDepth1,
        eAcceptOnlyNamedChildren,
        eDepthImmediate,
        OnlyThisLevel,
        eChildren,
        eChildrenOnly,
        eOnlyChildren,
        eFirstLevel,
        cFirstLevel,
        eLookupFirstLevel,
        eLookDownNoLevels,
        eLookDownOneLevel,
        eLookIn,
        eSelf,
        eExactDepth,
        eLookupDepth_Owned,
        eLookupChildrenOnly = EDEPTH_SUBITEM,
        // The container's own children only, as EDEPTH_SUBITEM.
        eLookChildren = EDEPTH_SUBITEM,
        // Walks every level, as TLookupDepth_AllChildren does.
        Eld_AllChildrens = TLookupDepth_AllChildren,
        cAllLevels = TLookupDepth_AllChildren,
        eAllLevels = TLookupDepth_AllChildren,
        eLookupDataModel = TLookupDepth_AllChildren,
        eLookupSubstructures = TLookupDepth_AllChildren,
        cTopLevel,
        Shallow = cTopLevel
    }
}
