// Stand-in for the host's interop interface PCBInterfaces.IPCB_Board2.
namespace PCBInterfaces
{
    public interface IPCB_Board2 : RT_PCB.IPCB_Board
    {
    }
}
