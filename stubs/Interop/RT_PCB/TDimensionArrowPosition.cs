// Stand-in for the host's interop enum RT_PCB.TDimensionArrowPosition.
namespace RT_PCB
{
    public enum TDimensionArrowPosition
    {
        eDimensionArrowPosition_Inside,
        eDimensionArrowPosition_Outside,
        eInside,
        eOutside,
        eDimArrow_Inside,
        eDimArrow_Outside
    }
}
