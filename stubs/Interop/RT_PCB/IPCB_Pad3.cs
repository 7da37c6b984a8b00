// Stand-in for the host's interop interface RT_PCB.IPCB_Pad3.
namespace RT_PCB
{
    public interface IPCB_Pad3 : IPCB_Pad2
    {
        int GetState_MaxXSignalLayers();
        int GetState_MaxYSignalLayers();
        TShape GetState_TopShape();
    }
}
