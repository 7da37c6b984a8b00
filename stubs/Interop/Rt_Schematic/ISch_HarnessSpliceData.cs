// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessSpliceData: a harness splice that a layout connection point can connect to.
namespace Rt_Schematic
{
    public interface ISch_HarnessSpliceData : ISch_BasicContainer
    {
        string GetState_Designator();
    }
}
