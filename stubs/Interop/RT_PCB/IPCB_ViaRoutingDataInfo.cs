// Stand-in for the host's interop interface RT_PCB.IPCB_ViaRoutingDataInfo.
namespace RT_PCB
{
    public interface IPCB_ViaRoutingDataInfo
    {
        IPCB_DrillLayerPairs GetState_DrillLayerPair();
        Basic.TV7_Layer GetState_HighLayer();
        Basic.TV7_Layer GetState_LowLayer();
        int GetState_HoleSize();
        void SetState_HoleSize(object value);
        IPCB_LayerStack GetState_LayerStack();
        IPCB_PadViaTemplate GetState_Template();
        void SetState_Template(IPCB_PadViaTemplate value);
        string GetState_Title();
        int GetState_ViaSize();
        void SetState_ViaSize(object value);
        int GetState_ViaSizeOnLayer(Basic.TV7_Layer layer);
        TViaType GetState_ViaType();
    }
}
