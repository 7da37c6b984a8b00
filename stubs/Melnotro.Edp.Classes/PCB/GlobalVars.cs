// Stand-in for the host SDK's PCB.GlobalVars: the PCB server module, the one DXP.GlobalVars hands out.
namespace PCB
{
    public static class GlobalVars
    {
        public static RT_PCB.IPCB_ServerInterface PCBServer => DXP.GlobalVars.PCBServer;
    }
}
