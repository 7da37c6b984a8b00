// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckRuleRecord.
namespace RT_PCB
{
    public interface IPCB_HealthCheckRuleRecord : IPCB_HealthCheckRecord
    {
        IPCB_Rule GetRule();
    }
}
