// Stand-in for the host's interop interface Rt_Schematic.ISch_Pin.
namespace Rt_Schematic
{
    public interface ISch_Pin : ISch_ParametrizedGroup
    {
        uint GetState_Designator_CustomColor();
        TRotationBy90 GetState_Name_CustomPosition_RotationRelative();
        TIeeeSymbol GetState_Symbol_OuterEdge();
        int GetState_Designator_CustomFontID();
        TRotationBy90 GetState_Designator_CustomPosition_RotationRelative();
        bool GetState_IsHidden();
        TPinItemMode GetState_Designator_PositionMode();
        string GetState_SwapIdPin();
        int GetState_OwnerPartId();
        string GetState_SwapIdPart();
        uint GetState_Name_CustomColor();
        bool GetState_ShowDesignator();
        TIeeeSymbol GetState_Symbol_Inner();
        int GetState_PinPackageLength();
        string GetState_HiddenNetName();
        TSize GetState_Symbol_LineWidth();
        string GetState_Handle();
        int GetState_PinLength();
        string GetState_Description();
        string GetState_SwapIdPartPin();
        TPinElectrical GetState_Electrical();
        int GetState_Name_CustomPosition_Margin();
        TPinItemMode GetState_Name_PositionMode();
        int GetState_Designator_CustomPosition_Margin();
        string FullDesignator();
        void SetState_Designator(string value);
        void SetState_Name(string value);
        void SetState_Electrical(TPinElectrical value);
        void SetState_PinLength(int value);
        void SetState_Orientation(TRotationBy90 value);
        TIeeeSymbol GetState_Symbol_InnerEdge();
        void SetState_Designator_CustomColor(uint value);
        int GetState_PropagationDelay();
        int GetState_Name_CustomFontID();
        int GetState_OwnerPartDisplayMode();
        void SetState_Name_CustomColor(uint value);
        string GetState_DefaultValue();
        TPinTextRotationAnchor GetState_Name_CustomPosition_RotationAnchor();
        TPinItemMode GetState_Name_FontMode();
        TPinTextRotationAnchor GetState_Designator_CustomPosition_RotationAnchor();
        TRotationBy90 GetState_Orientation();
        string GetState_Designator();
        bool GetState_ShowName();
        string GetState_Name();
        rt_basic.TLocation GetState_Location();
        TIeeeSymbol GetState_Symbol_Outer();
        TPinItemMode GetState_Designator_FontMode();
    }
}
