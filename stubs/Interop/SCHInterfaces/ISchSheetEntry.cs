// Stand-in for the host's interop interface SCHInterfaces.ISchSheetEntry.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISchSheetEntry : IBasicEntry
    {
        int GetState_SymbolWidth();
        int GetState_TextFontID();
        string GetState_DisplayString();
        ISchSheetSymbol GetState_OwnerSheetSymbol();
        TPortArrowStyle GetState_Style();
        TPortIO GetState_IOType();
        TArrowKind GetState_ArrowKind();
        string GetState_HarnessType();
        void SetState_HarnessType(string value);
        bool GetState_HarnessTypeInferred();
        void SetState_HarnessTypeInferred(bool value);
        bool GetState_IsHarnessObject();
        void SetState_IsHarnessObject(bool value);
        uint GetState_HarnessColor();
        void SetState_HarnessColor(uint value);
        void GraphicallyInvalidate();
    }
}
