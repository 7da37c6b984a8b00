// Stand-in for the host's interop enum RT_PCB.TRegionKind.
namespace RT_PCB
{
    public enum TRegionKind
    {
        eRegionKind_Copper,
        eRegionKind_Cutout,
        eRegionKind_NamedRegion,
        eRegionKind_BoardCutout,
        eBoardRegion
    }
}
