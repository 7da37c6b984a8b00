// Stand-in for the host's interop enum RT_PCB.TDimensionTextPosition.
namespace RT_PCB
{
    public enum TDimensionTextPosition
    {
        eDimensionTextPosition_Automatic,
        eDimensionTextPosition_AlignedCenter,
        eDimensionTextPosition_AlignedTop,
        eDimensionTextPosition_AlignedBottom,
        eDimensionTextPosition_AlignedRight,
        eDimensionTextPosition_AlignedLeft,
        eDimensionTextPosition_AlignedInsideRight,
        eDimensionTextPosition_AlignedInsideLeft,
        eDimensionTextPosition_Unidirectional,
        eDimensionTextPosition_Manual,
        eCentered,
        eManual,
        eAbove,
        eBelow
    }
}
