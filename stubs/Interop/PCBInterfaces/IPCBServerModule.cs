// Stand-in for the host's interop interface PCBInterfaces.IPCBServerModule.
namespace PCBInterfaces
{
    public interface IPCBServerModule
    {
        IPCB_SelectionFilter GetInspectorSelectionFilter(string documentKind);
        IPCB_UIManager GetState_UIManager();
    }
}
