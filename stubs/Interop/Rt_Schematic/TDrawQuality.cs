// Stand-in for the host's interop enum Rt_Schematic.TDrawQuality.
namespace Rt_Schematic
{
    public enum TDrawQuality
    {
        eDefaultDraw,
        cDQHigh
    }
}
