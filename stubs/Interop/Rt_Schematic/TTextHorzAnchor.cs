// Stand-in for the host's interop enum Rt_Schematic.TTextHorzAnchor.
namespace Rt_Schematic
{
    public enum TTextHorzAnchor
    {
    }
}
