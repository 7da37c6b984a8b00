// Stand-in for the host's interop interface RT_PCB.IPCB_ElectricalParameters.
namespace RT_PCB
{
    public interface IPCB_ElectricalParameters
    {
        double GetState_Current();
        double GetState_Resistance();
    }
}
