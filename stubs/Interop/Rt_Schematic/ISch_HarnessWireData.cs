// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessWireData.
namespace Rt_Schematic
{
    public interface ISch_HarnessWireData : ISch_BasicContainer
    {
    }
}
