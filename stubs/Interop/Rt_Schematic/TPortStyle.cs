// Stand-in for the host's interop enum Rt_Schematic.TPortStyle.
namespace Rt_Schematic
{
    public enum TPortStyle
    {
        ePortRightLeft
    }
}
