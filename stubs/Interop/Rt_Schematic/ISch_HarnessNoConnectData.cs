// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessNoConnectData: a harness no-connect that a layout connection point can connect to.
namespace Rt_Schematic
{
    public interface ISch_HarnessNoConnectData : ISch_BasicContainer
    {
        string GetState_Designator();
    }
}
