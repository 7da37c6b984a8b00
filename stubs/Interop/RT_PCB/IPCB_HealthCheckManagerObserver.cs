// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckManagerObserver.
namespace RT_PCB
{
    public interface IPCB_HealthCheckManagerObserver
    {
        void OnStart(THealthCheckId argHealthCheckId);
        void OnDone(THealthCheckId argHealthCheckId);
        void OnCancelled(THealthCheckId argHealthCheckId);
        void OnAddRecord(IPCB_HealthCheckRecord argHealthCheckRecord);
        void OnReportProgress(THealthCheckId argHealthCheckId, int argCurrentCount, int argTotalCount);
    }
}
