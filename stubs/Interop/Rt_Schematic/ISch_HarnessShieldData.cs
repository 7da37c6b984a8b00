// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessShieldData: a harness shield that a layout connection point can connect to.
namespace Rt_Schematic
{
    public interface ISch_HarnessShieldData : ISch_BasicContainer
    {
        string GetState_Designator();
    }
}
