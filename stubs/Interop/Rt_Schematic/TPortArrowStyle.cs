// Stand-in for the host's interop enum Rt_Schematic.TPortArrowStyle.
namespace Rt_Schematic
{
    public enum TPortArrowStyle
    {
        PAS_Buttom,
        PAS_Left,
        PAS_LeftRight,
        PAS_None,
        PAS_NoneVertical,
        PAS_Right,
        PAS_Top,
        PAS_TopButtom,
        pasNone_Horizontal = PAS_None,
        pasLeft = PAS_Left,
        pasRight = PAS_Right,
        pasLeftRight = PAS_LeftRight,
        pasNone_Vertical = PAS_NoneVertical,
        pasTop = PAS_Top,
        pasBottom = PAS_Buttom,
        pasTopBottom = PAS_TopButtom,
        eNoArrow = PAS_None,
        eNoneHorizontal = PAS_None,
        eLeft = PAS_Left,
        eRight = PAS_Right,
        eLeftRight = PAS_LeftRight,
        eNoneVertical = PAS_NoneVertical,
        eTop = PAS_Top,
        eBottom = PAS_Buttom,
        eTopBottom = PAS_TopButtom
    }
}
