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
        TLeftRightSide_Left = eLeft,
        TLeftRightSide_Top = eTop,
        sLeft = eLeft,
        sRight = eRight,
        sTop = eTop,
        sBottom = eBottom,
        cLeftSide = eLeft,
        cRightSide = eRight,
        cTopSide = eTop,
        cBottomSide = eBottom,
        RT_sdLeftRight_Left = eLeft,
        RT_sdLeftRight_Right = eRight,
        RT_sdLeftRight_Top = eTop,
        RT_sdLeftRight_Bottom = eBottom
    }
}
