// Stand-in for the host's interop interface Rt_Schematic.ISch_Voltage.
namespace Rt_Schematic
{
    public interface ISch_Voltage
    {
        string GetState_SignalType();
        bool GetState_IsVoltageComponent();
        string GetState_SignalName();
        void SetState_SignalType(string value);
        void SetState_SignalName(string value);
    }
}
