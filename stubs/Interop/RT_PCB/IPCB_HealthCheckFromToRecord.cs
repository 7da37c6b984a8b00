// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckFromToRecord.
namespace RT_PCB
{
    public interface IPCB_HealthCheckFromToRecord : IPCB_HealthCheckPrimitiveRecord
    {
        string GetIdentifier();
    }
}
