// Stand-in for the host's interop interface RT_PCB.IPCB_DrillLayerPair.
namespace RT_PCB
{
    public interface IPCB_DrillLayerPair
    {
        IPCB_LayerObject GetState_StartLayer();
        IPCB_LayerObject GetState_StopLayer();
        TDrillLayerPairType GetState_DrillLayerPairType();
        TV6_Layer GetState_LowLayer();
        TV6_Layer GetState_HighLayer();
        string GetState_Description();
        bool IsSimilarTo(IPCB_DrillLayerPair other);
        string GetState_Name();
        Basic.TV7_Layer GetState_LowLayerV7();
        Basic.TV7_Layer GetState_HighLayerV7();
        IPCB_Board GetState_Board();
    }
}
