// Stand-in for the host's interop enum Rt_Schematic.TPortArrowStyle.
namespace Rt_Schematic
{
    // The four horizontal styles come before the four vertical ones (the data model's
    // IsVertical compares with eNoneVertical); every other name is one of these eight styles.
    public enum TPortArrowStyle
    {
        PAS_None,
        PAS_Left,
        PAS_Right,
        PAS_LeftRight,
        PAS_NoneVertical,
        PAS_Top,
        PAS_Buttom,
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
        eTopBottom = PAS_TopButtom,
        eRightLeft = PAS_None,
        eTopDownUp = PAS_NoneVertical,
        eTopDown = PAS_Top,
        eDown = PAS_Buttom,
        eDownUp = PAS_TopButtom,
        ePort_None = PAS_None,
        ePort_Left = PAS_Left,
        ePort_Right = PAS_Right,
        ePort_Both = PAS_LeftRight,
        ePort_NoneVertical = PAS_NoneVertical,
        ePort_Top = PAS_Top,
        ePort_Bottom = PAS_Buttom,
        ePort_TopBottom = PAS_TopButtom,
        eArrowNone = PAS_None
    }
}
