// Stand-in for the host's interop enum RT_PCB.TViaStructureFeatureSide.
namespace RT_PCB
{
    public enum TViaStructureFeatureSide
    {
        Both,
        BothSides,
        Bottom,
        BottomSide,
        Top,
        TopSide,
        ViaStructureFeatureSideBoth,
        ViaStructureFeatureSideBottom,
        ViaStructureFeatureSideTop,
        eViaStructureFeatureSide_Both,
        eViaStructureFeatureSide_Top
    }
}
