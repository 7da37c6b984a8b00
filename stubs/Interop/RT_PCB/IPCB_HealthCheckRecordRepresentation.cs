// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckRecordRepresentation.
namespace RT_PCB
{
    public interface IPCB_HealthCheckRecordRepresentation
    {
        IPCB_HealthCheckRecord GetHealthCheckRecord();
        string GetViolationDescription(int argIndex);
        bool GetViolationCoordPoint(int argIndex, out TCoordPoint argCoord);
    }
}
