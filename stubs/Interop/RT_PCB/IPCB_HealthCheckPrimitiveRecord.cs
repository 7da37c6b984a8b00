// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckPrimitiveRecord.
namespace RT_PCB
{
    public interface IPCB_HealthCheckPrimitiveRecord : IPCB_HealthCheckRecord
    {
        IPCB_Primitive GetPrimitive();
    }
}
