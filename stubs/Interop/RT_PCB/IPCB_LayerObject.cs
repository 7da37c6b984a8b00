// Stand-in for the host's interop interface RT_PCB.IPCB_LayerObject.
namespace RT_PCB
{
    public interface IPCB_LayerObject
    {
        Basic.TV7_Layer V7_LayerID();
        TV6_Layer V6_LayerID();
        void SetState_LayerName(string name);
        string GetState_LayerName();
        string GetState_LayerDisplayName(TLayerNameDisplayMode mode);
        Basic.TV7_Layer Internal_V7_LayerID();
    }
}
