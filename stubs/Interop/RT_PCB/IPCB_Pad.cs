// Stand-in for the host's interop interface RT_PCB.IPCB_Pad.
namespace RT_PCB
{
    public interface IPCB_Pad : IPCB_Primitive, IPCB_StackObject
    {
        string GetState_PinDescriptorString();
        string GetState_Name();
        double GetState_Rotation();
        int GetState_PasteMaskExpansion();
        int GetState_SolderMaskExpansion();
        int GetState_HoleWidth();
        double GetState_HoleRotation();
        TExtendedHoleType GetState_HoleType();
        int GetState_XSizeOnLayer(Basic.TV7_Layer layer);
        int GetState_YSizeOnLayer(Basic.TV7_Layer layer);
        TShape GetState_ShapeOnLayer(Basic.TV7_Layer layer);
        int GetState_XPadOffsetOnLayer(TV6_Layer layer);
        int GetState_YPadOffsetOnLayer(TV6_Layer layer);
        void SetState_Rotation(double rotation);
        bool GetState_IsConnectedToPlane(uint layerId);
        TPlaneConnectionStyle PlaneConnectionStyleForLayer(TV6_Layer layer);
        int GetState_ReliefAirGap();
        int GetState_ReliefConductorWidth();
        void SetState_Name(string value);
        void SetState_TopXSize(int value);
        void SetState_TopYSize(int value);
        void SetState_TopShape(TShape value);
        IPCB_CounterHoleParamsList GetProperty_CounterHoles();
        void SetProperty_CounterHoles(IPCB_CounterHoleParamsList counterHoles);
        void UntieCounterHoles();
        void UpdateCounterHoles();
    }
}
