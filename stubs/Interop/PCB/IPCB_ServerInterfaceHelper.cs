// Stand-in for the host's interop helper PCB.IPCB_ServerInterfaceHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_ServerInterfaceHelper
    {
        public static IPCB_Board GetCurrentPCBBoard(IPCB_ServerInterface server) => server?.GetCurrentPCBBoard();
        public static IPCB_Library GetPCBLibraryByPath(IPCB_ServerInterface server, string path) => server?.GetPCBLibraryByPath(path);
        public static IPCB_Board LoadPCBBoardByPath(IPCB_ServerInterface server, string path) => server?.LoadPCBBoardByPath(path);
        public static IPCB_Board GetPCBBoardByPath(IPCB_ServerInterface server, string path) => server?.GetPCBBoardByPath(path);
    }
}
