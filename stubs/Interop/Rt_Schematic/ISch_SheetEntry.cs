// Stand-in for the host's interop interface Rt_Schematic.ISch_SheetEntry.
namespace Rt_Schematic
{
    public interface ISch_SheetEntry : ISch_GraphicalObject
    {
        TArrowKind GetState_ArrowKind();
        int GetState_DistanceFromTop();
        void SetState_TextColor(uint value);
        TPortIO GetState_IOType();
        string GetState_HarnessType();
        string GetState_Name();
        uint GetState_TextColor();
        int GetState_TextFontID();
        void SetState_ArrowKind(TArrowKind value);
        void SetState_TextFontID(int value);
        ISch_SheetSymbol GetState_OwnerSchSheetSymbol();
        void SetState_Name(string value);
        void SetState_DistanceFromTop(int value);
        void SetState_HarnessType(string value);
        void SetState_IOType(TPortIO value);
        string GetState_CrossRef();
        void SetState_CrossRef(string value);
        void SetState_Side(TLeftRightSide value);
    }
}
