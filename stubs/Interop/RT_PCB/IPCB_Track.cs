// Stand-in for the host's interop interface RT_PCB.IPCB_Track.
namespace RT_PCB
{
    public interface IPCB_Track : IPCB_Primitive
    {
        int GetState_Width();
        int GetState_X1();
        int GetState_Y1();
        int GetState_X2();
        int GetState_Y2();
    }
}
