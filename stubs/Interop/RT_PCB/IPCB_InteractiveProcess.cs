// Stand-in for the host's interop interface RT_PCB.IPCB_InteractiveProcess.
namespace RT_PCB
{
    public interface IPCB_InteractiveProcess : IPCB_Primitive
    {
        void BeginUpdate();
        void EndUpdate();
    }
}
