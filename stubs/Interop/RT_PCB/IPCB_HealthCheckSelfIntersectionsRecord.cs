// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckSelfIntersectionsRecord.
namespace RT_PCB
{
    public interface IPCB_HealthCheckSelfIntersectionsRecord : IPCB_HealthCheckPrimitiveRecord
    {
        int GetCount();
        TCoordPoint GetPoint(int argIndex);
    }
}
