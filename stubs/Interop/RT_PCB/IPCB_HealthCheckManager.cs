// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckManager.
namespace RT_PCB
{
    public interface IPCB_HealthCheckManager
    {
        void CheckObjects(THealthCheckScope argHealthCheckScope, IPCB_Canceler argCanceler);
        void CheckObjects(THealthCheckId argHealthCheckId, IPCB_Canceler argCanceler);
        void ResendLastResults(THealthCheckId argHealthCheckId);
        IPCB_HealthChecksStorage GetHealthChecksStorage();
        IPCB_HealthCheckTypeTrait GetHealthCheckTypeTrait(THealthCheckId argHealthCheckId);
        void AddObserver(IPCB_HealthCheckManagerObserver observer);
    }
}
