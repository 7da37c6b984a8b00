// Stand-in for the host's interop interface RT_PCB.IPCB_Pad3.
namespace RT_PCB
{
    public interface IPCB_Pad3 : IPCB_Pad2
    {
        int GetState_MaxXSignalLayers();
        int GetState_MaxYSignalLayers();
        TShape GetState_TopShape();
        void SetState_HoleType(TExtendedHoleType value);
        void SetState_HoleRotation(double value);
        void SetState_HoleWidth(int value);
        int GetState_PinPackageLength();
        void SetState_PinPackageLength(int value);
        int GetState_JumperID();
        void SetState_JumperID(int value);
        TDaisyChainStyle GetState_DaisyChainStyle();
        void SetState_DaisyChainStyle(TDaisyChainStyle value);
        int GetState_XPadOffsetAllLayers();
        void SetState_XPadOffsetAllLayers(int value);
        int GetState_YPadOffsetAllLayers();
        void SetState_YPadOffsetAllLayers(int value);
        int GetState_XStackSizeOnLayer(Basic.TV7_Layer layer);
        void SetState_XStackSizeOnLayer(Basic.TV7_Layer layer, int value);
        int GetState_YStackSizeOnLayer(Basic.TV7_Layer layer);
        void SetState_YStackSizeOnLayer(Basic.TV7_Layer layer, int value);
        TShape GetState_StackShapeOnLayer(Basic.TV7_Layer layer);
        void SetState_StackShapeOnLayer(Basic.TV7_Layer layer, TShape value);
        byte GetState_StackCRPctOnLayer(Basic.TV7_Layer layer);
        void SetState_StackCRPctOnLayer(Basic.TV7_Layer layer, byte value);
        double GetState_StackCRPctExOnLayer(Basic.TV7_Layer layer);
        void SetState_StackCRPctExOnLayer(Basic.TV7_Layer layer, double value);
        int GetState_StackCRSizeOnLayer(Basic.TV7_Layer layer);
        void SetState_StackCRSizeOnLayer(Basic.TV7_Layer layer, int value);
        bool GetState_StackCRUsePercentOnLayer(Basic.TV7_Layer layer);
        void SetState_StackCRUsePercentOnLayer(Basic.TV7_Layer layer, bool value);
        void SetState_XPadOffsetOnLayer(TV6_Layer layer, int value);
        void SetState_YPadOffsetOnLayer(TV6_Layer layer, int value);
        bool GetState_Plated();
        void SetState_Plated(bool value);
        void ReValidateSizeShape();
    }
}
