// Stand-in for the host's interop interface RT_PCB.IPCB_ExpressionManager.
namespace RT_PCB
{
    public interface IPCB_ExpressionManager
    {
        void ShowSmartEdit(string value, int attribute, IPCB_BoardCollection boards);
    }
}
