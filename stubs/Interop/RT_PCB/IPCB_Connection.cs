// Stand-in for the host's interop interface RT_PCB.IPCB_Connection: a connection line still to be routed.
namespace RT_PCB
{
    public interface IPCB_Connection : IPCB_Primitive
    {
        int GetState_X1();
        int GetState_Y1();
        int GetState_X2();
        int GetState_Y2();
    }
}
