// Stand-in for the host's interop interface SCHInterfaces.ISchPin.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISchPin : IParametrizedGroup
    {
        ISchComponent OwnerComponent();
        int GetState_Width();
        TIeeeSymbol GetState_Symbol_OuterEdge();
        TIeeeSymbol GetState_Symbol_Outer();
        TSize GetState_Symbol_LineWidth();
        TIeeeSymbol GetState_Symbol_InnerEdge();
        TIeeeSymbol GetState_Symbol_Inner();
        bool GetState_ShowName();
        bool GetState_ShowDesignator();
        int GetState_PinPackageLength();
        int GetState_PinLength();
        TLocation GetState_Location();
        TRotationBy90 GetState_Orientation();
        TPinItemMode GetState_Name_PositionMode();
        TPinItemMode GetState_Name_FontMode();
        TRotationBy90 GetState_Name_CustomPosition_RotationRelative();
        TPinTextRotationAnchor GetState_Name_CustomPosition_RotationAnchor();
        int GetState_Name_CustomPosition_Margin();
        uint GetState_Name_CustomColor();
        bool GetState_IsHidden();
        TStdLogicState GetState_FormalType();
        TPinElectrical GetState_Electrical();
        TPinItemMode GetState_Designator_PositionMode();
        TPinItemMode GetState_Designator_FontMode();
        TRotationBy90 GetState_Designator_CustomPosition_RotationRelative();
        TPinTextRotationAnchor GetState_Designator_CustomPosition_RotationAnchor();
        int GetState_Designator_CustomPosition_Margin();
        uint GetState_Designator_CustomColor();
        string GetState_Name();
        bool GetState_HidePinNameAsFunction();
        void SetState_HidePinNameAsFunction(bool value);
        int GetDefinedFunctionsCount();
        string GetDefinedFunction(int index);
        int GetSelectedFunctionsCount();
        string GetSelectedFunction(int index);
        void AddSelectedFunction(string functionName);
        void RemoveSelectedFunctionByName(string functionName);
        void GraphicallyInvalidate();
        void AddDefinedFunction(string function);
        void ClearDefinedFunctions();
        void ClearSelectedFunctions();
        string GetState_SwapIdPin();
        string GetState_Designator();
        void SetState_Orientation(TRotationBy90 value);
        void SetState_PinLength(int value);
        string GetState_PadDesignator();
        int GetState_PinDesignatorSuperscriptFontID();
        int GetState_Name_CustomFontID();
        int GetState_Designator_CustomFontID();
        bool IsBusPin();
    }
}
