// Stand-in for the host's interop interface RT_PCB.IPCB_WireLoopJedec.
namespace RT_PCB
{
    public interface IPCB_WireLoopJedec : IPCB_WireLoop
    {
        int GetProperty_Height();
        double GetProperty_StartAngle();
        double GetProperty_EndAngle();
    }
}
