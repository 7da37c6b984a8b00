// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckRecordFixer.
namespace RT_PCB
{
    public interface IPCB_HealthCheckRecordFixer
    {
        bool Fix();
        bool IsUndoRedoHandledByImpl();
    }
}
