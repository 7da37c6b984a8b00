// Stand-in for the host's interop interface RT_PCB.IPCB_Via.
namespace RT_PCB
{
    public interface IPCB_Via : IPCB_Primitive, IPCB_StackObject
    {
        int GetState_Size();
        int GetState_PasteMaskExpansion();
        int GetState_SolderMaskExpansion();
        IPCB_LayerObject GetState_StartLayer();
        int GetState_SizeOnLayer(Basic.TV7_Layer layer);
        bool GetState_IsConnectedToPlane(uint layerId);
        TPlaneConnectionStyle PlaneConnectionStyleForLayer(TV6_Layer layer);
        int GetState_ReliefAirGap();
        int GetState_ReliefConductorWidth();
        Basic.TV7_Layer GetState_LowLayer();
        Basic.TV7_Layer GetState_HighLayer();
        void SetState_LowLayer(Basic.TV7_Layer layer);
        void SetState_HighLayer(Basic.TV7_Layer layer);
        TDrillLayerPairType GetState_DrillLayerPairType();
        void SetState_DrillLayerPairType(TDrillLayerPairType value);
        int GetState_StackSizeOnLayer(Basic.TV7_Layer layer);
        void SetState_StackSizeOnLayer(Basic.TV7_Layer layer, int size);
        IPCB_LayerObject GetState_StopLayer();
        int GetState_Height();
    }
}
