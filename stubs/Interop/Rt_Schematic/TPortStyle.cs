// Stand-in for the host's interop enum Rt_Schematic.TPortStyle.
namespace Rt_Schematic
{
    public enum TPortStyle
    {
        // The first vertical style, as TPortArrowStyle.PAS_NoneVertical, whose values the data
        // model hands on as this enum.
        ePortRightLeft = 4
    }
}
