// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckPinPairRecord.
namespace RT_PCB
{
    public interface IPCB_HealthCheckPinPairRecord : IPCB_HealthCheckPrimitiveRecord
    {
        string GetDescription();
    }
}
