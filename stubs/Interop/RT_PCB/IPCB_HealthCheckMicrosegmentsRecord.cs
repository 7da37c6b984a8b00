// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckMicrosegmentsRecord.
namespace RT_PCB
{
    public interface IPCB_HealthCheckMicrosegmentsRecord : IPCB_HealthCheckPrimitiveRecord
    {
        int GetCount();
        TCoordPointPair GetSegment(int argIndex);
    }
}
