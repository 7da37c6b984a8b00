// Stand-in for the host's interop enum Rt_Schematic.THorizontalAlign.
namespace Rt_Schematic
{
    public enum THorizontalAlign
    {
        eHA_Center,
        eHA_Left,
        eHA_Right,
        cHAlignLeft
    }
}
