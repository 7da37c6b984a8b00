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
        eAcceptOnlyNamedChildren
    }
}
