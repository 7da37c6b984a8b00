// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataPin.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataPin : ISchDataGraphicalObject
    {
        int GetOwnerPartId();
        byte GetOwnerPartDisplayMode();
        bool GetIsHidden();
        string GetHiddenNetName();
        void MoveByXY(int x, int y);
        int GetPinLength();
        TRotationBy90 GetOrientation();
        void Remove(ISchDataObject child);
        string GetName();
        string GetDesignator();
        TPinElectrical GetElectrical();
        string GetDescription();
        string GetDefaultValue();
        string GetSwapIdPin();
        string GetSwapIdPair();
        string GetSwapIdPartAndPartPin();
        void SetSwapIdPartAndPartPin(string value);
        TPinItemMode GetNamePositionMode();
        TPinItemMode GetNameFontMode();
        TPinTextRotationAnchor GetNameCustomRotationAnchor();
        TRotationBy90 GetNameCustomRotationRelative();
        int GetNameCustomPositionMargin();
        int GetNameCustomFontID();
        uint GetNameCustomColor();
        TPinItemMode GetDesignatorPositionMode();
        TPinItemMode GetDesignatorFontMode();
        TPinTextRotationAnchor GetDesignatorCustomRotationAnchor();
        TRotationBy90 GetDesignatorCustomRotationRelative();
        int GetDesignatorCustomPositionMargin();
        int GetDesignatorCustomFontID();
        uint GetDesignatorCustomColor();
        TSize GetSymbolLineWidth();
        int GetPinPackageLength();
        double GetPropagationDelay();
        ISchDataPinFunctions GetSelectedFunctions();
        ISchDataPinFunctions GetDefinedFunctions();
        TIeeeSymbol GetSymbolInner();
        void SetOrientation(TRotationBy90 value);
    }
}
