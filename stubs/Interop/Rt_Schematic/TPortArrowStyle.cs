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
        PAS_TopButtom
    }
}
