// Stand-in for the host's interop interface Rt_Schematic.ISch_Voltage.
namespace Rt_Schematic
{
    public interface ISch_Voltage
    {
        string GetState_SignalType();
    }
}
