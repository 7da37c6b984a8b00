// Stand-in for the host's interop interface RT_PCB.IPCB_DielectricLayer.
namespace RT_PCB
{
    public interface IPCB_DielectricLayer : IPCB_LayerObject
    {
        string GetState_DielectricMaterial();
        double GetState_DielectricConstant();
        double GetState_DielectricLossTangent();
        int GetState_DielectricHeight();
    }
}
