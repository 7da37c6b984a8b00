// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckTypeTrait.
namespace RT_PCB
{
    public interface IPCB_HealthCheckTypeTrait
    {
        string GetHealthCheckDescription();
        IPCB_HealthCheckRecordRepresentation GetHealthCheckRecordRepresentation(IPCB_HealthCheckRecord argHealthCheckRecord);
        bool IsHealthCheckActive();
        bool IsNavigatable();
        bool IsFixable();
        void NavigateTo(IPCB_HealthCheckRecord argRecord, int argPos);
    }
}
