// Stand-in for the host's interop enum RT_PCB.TRegionKind.
namespace RT_PCB
{
    public enum TRegionKind
    {
        eRegionKind_Copper,
        eRegionKind_Cutout,
        eRegionKind_NamedRegion,
        eRegionKind_BoardCutout,
        eBoardRegion,
        Cavity,
        eRegionKind_Board,
        eRegionKind_Cavity,
        eRegionKind_CopperPour,
        eRegionKind_NO_SLIVER_AREA,
        eRegionKind_Polygon,
        eRegionKind_PolygonRepour,
        eRegionKind_SUPPLY_NET,
        eRegionKind_Split
    }
}
