// Stand-in for the host's interop interface RT_PCB.IPCB_ViaDraggingProcess.
namespace RT_PCB
{
    public interface IPCB_ViaDraggingProcess : IPCB_InteractiveProcess
    {
        IPCB_RoutingOptionsPage GetRoutingOptions();
    }
}
