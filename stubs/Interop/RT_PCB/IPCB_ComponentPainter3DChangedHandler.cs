// Stand-in for the host's interop interface RT_PCB.IPCB_ComponentPainter3DChangedHandler.
namespace RT_PCB
{
    public interface IPCB_ComponentPainter3DChangedHandler
    {
        void Handle3DChangedEvent(bool argValue);
    }
}
