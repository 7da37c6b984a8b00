// Stand-in for the host's interop interface PCBInterfaces.IPCB_UIManager.
namespace PCBInterfaces
{
    public interface IPCB_UIManager
    {
        bool RunEditSingleRuleWithDialog(System.IntPtr parentWindow, RT_PCB.IPCB_Rule rule, IPCB_Board2 board, object scope);
        bool EditSingleNet(System.IntPtr parentWindow, RT_PCB.IPCB_Net net, IPCB_Board2 board);
        bool RunEditSingleRule(System.IntPtr parentWindow, RT_PCB.IPCB_Rule rule, IPCB_Board2 board, object graphicalView);
    }
}
