// Stand-in for the host's interop interface Rt_Schematic.ISch_Bus.
namespace Rt_Schematic
{
    public interface ISch_Bus : ISch_Wire
    {
    }
}
