// Stand-in for the host's interop interface Rt_Schematic.ISch_Probe.
namespace Rt_Schematic
{
    public interface ISch_Probe : ISch_ParameterSet
    {
    }
}
