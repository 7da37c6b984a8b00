// Stand-in for the host's interop interface RT_PCB.IPCB_Via.
namespace RT_PCB
{
    public interface IPCB_Via : IPCB_Primitive
    {
        int GetState_XLocation();
        int GetState_YLocation();
        int GetState_Size();
        int GetState_PasteMaskExpansion();
        int GetState_SolderMaskExpansion();
        IPCB_LayerObject GetState_StartLayer();
        int GetState_HoleSize();
        int GetState_SizeOnLayer(Basic.TV7_Layer layer);
        bool GetState_IsConnectedToPlane(uint layerId);
        TPlaneConnectionStyle PlaneConnectionStyleForLayer(TV6_Layer layer);
        int GetState_ReliefAirGap();
        int GetState_ReliefConductorWidth();
        TV7_PadCache GetState_Cache();
        void SetState_Cache(TV7_PadCache value);
    }
}
