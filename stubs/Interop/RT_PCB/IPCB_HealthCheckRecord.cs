// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckRecord.
namespace RT_PCB
{
    public interface IPCB_HealthCheckRecord
    {
        THealthCheckId GetCheckId();
        int GetViolationsCount();
    }
}
