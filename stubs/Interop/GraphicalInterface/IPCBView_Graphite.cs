// Stand-in for the host's interop interface GraphicalInterface.IPCBView_Graphite.
namespace GraphicalInterface
{
    public interface IPCBView_Graphite
    {
        void ExportToGraphite(RT_PCB.IPCB_Board argBoard, string argFileName, IPCBView_Graphite_Callbacks argCallbacks);
    }
}
