// Stand-in for the host PCB library's Melnotro.PCB.GlobalVars: the PCB server, as the client has it loaded.
namespace Melnotro.PCB
{
    public static class GlobalVars
    {
        public static RT_PCB.IPCB_ServerInterface PCBServer => DXP.GlobalVars.PCBServer;
    }
}
