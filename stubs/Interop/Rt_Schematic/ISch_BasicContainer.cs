// Stand-in for the host's interop interface Rt_Schematic.ISch_BasicContainer.
namespace Rt_Schematic
{
    public interface ISch_BasicContainer
    {
    }
}
