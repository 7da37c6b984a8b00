// Stand-in for the host's interop interface Rt_Schematic.ISch_BusEntry.
namespace Rt_Schematic
{
    public interface ISch_BusEntry : ISch_Line
    {
    }
}
