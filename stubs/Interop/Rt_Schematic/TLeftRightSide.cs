// Stand-in for the host's interop enum Rt_Schematic.TLeftRightSide.
namespace Rt_Schematic
{
    public enum TLeftRightSide
    {
        eLeft,
        eRight,
        eTop,
        eBottom,
        sdrsLeft,
        eSchDev_LeftSide,
        eSchDev_TopSide,
        eSchDev_BottomSide,
        sLeft,
        sRight,
        sTop,
        sBottom
    }
}
