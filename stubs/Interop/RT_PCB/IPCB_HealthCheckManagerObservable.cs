// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckManagerObservable.
namespace RT_PCB
{
    public interface IPCB_HealthCheckManagerObservable
    {
        void AddObserver(IPCB_HealthCheckManagerObserver argHealthCheckManagerObserver);
        void RemoveObserver(IPCB_HealthCheckManagerObserver argHealthCheckManagerObserver);
    }
}
