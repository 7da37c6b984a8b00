// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckManagerFactory.
namespace RT_PCB
{
    public interface IPCB_HealthCheckManagerFactory
    {
        IPCB_HealthCheckManager GetHealthCheckManager();
        void SetBoard(IPCB_Primitive argBoard);
    }
}
