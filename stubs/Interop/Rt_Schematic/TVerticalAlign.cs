// Stand-in for the host's interop enum Rt_Schematic.TVerticalAlign.
namespace Rt_Schematic
{
    public enum TVerticalAlign
    {
        vaBaseline,
        vaBottom
    }
}
