using DXP;
using PCB;
using RT_ClientServerInterface;
using RT_PCB;

namespace HyperLynxConnector.Helpers
{
    /// <summary>
    /// The host objects the connector works on: the PCB server, its current board and the focused project.
    /// </summary>
    public static class DXPHelper
    {
        public static IPCB_ServerInterface PcbServer => GlobalVars.PCBServer;

        /// <summary>The board open in the PCB editor, or null when none is.</summary>
        public static IPCB_Board FindPCB() => IPCB_ServerInterfaceHelper.GetCurrentPCBBoard(PcbServer);

        /// <summary>The project focused in the workspace, or null when there is none.</summary>
        public static IDXPProject GetFocusedProject() => GlobalVars.DXPWorkSpace?.DM_FocusedProject();
    }
}
