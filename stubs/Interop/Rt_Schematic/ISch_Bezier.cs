// Stand-in for the host's interop interface Rt_Schematic.ISch_Bezier.
namespace Rt_Schematic
{
    public interface ISch_Bezier : ISch_BasicPolyline
    {
    }
}
