// Stand-in for the host's interop interface RT_PCB.IPCB_HealthChecksStorage.
namespace RT_PCB
{
    public interface IPCB_HealthChecksStorage
    {
        void SetHealthCheckEnabled(THealthCheckId id, bool enabled);
        bool GetHealthCheckEnabled(THealthCheckId id);
        string Serialize();
        void Deserialize(string serializedStr);
        bool IsDefault();
    }
}
