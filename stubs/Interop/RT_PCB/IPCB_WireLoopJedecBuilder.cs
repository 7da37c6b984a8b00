// Stand-in for the host's interop interface RT_PCB.IPCB_WireLoopJedecBuilder.
namespace RT_PCB
{
    public interface IPCB_WireLoopJedecBuilder
    {
        void SetProperty_Height(int value);
        void SetProperty_StartAngle(double value);
        void SetProperty_EndAngle(double value);
        IPCB_WireLoop GetWireLoop();
    }
}
