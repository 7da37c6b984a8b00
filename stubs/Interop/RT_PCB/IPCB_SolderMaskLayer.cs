// Stand-in for the host's interop interface RT_PCB.IPCB_SolderMaskLayer.
namespace RT_PCB
{
    public interface IPCB_SolderMaskLayer : IPCB_DielectricLayer
    {
        int GetState_GetExpansion();
        TDielectricType GetState_DielectricType();
    }
}
