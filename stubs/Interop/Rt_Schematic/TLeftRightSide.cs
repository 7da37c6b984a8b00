// Stand-in for the host's interop enum Rt_Schematic.TLeftRightSide.
namespace Rt_Schematic
{
    public enum TLeftRightSide
    {
        eLeft,
        eRight,
        eTop,
        eBottom,
        sdrsLeft = eLeft,
        eSchDev_LeftSide = eLeft,
        eSchDev_TopSide = eTop,
        eSchDev_BottomSide = eBottom,
        sLeft = eLeft,
        sRight = eRight,
        sTop = eTop,
        sBottom = eBottom
    }
}
