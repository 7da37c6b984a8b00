// Stand-in for the host's interop interface Rt_Schematic.ISch_SheetSymbol.
namespace Rt_Schematic
{
    public interface ISch_SheetSymbol : ISch_RectangularGroup
    {
        TSize GetState_LineWidth();
        TSheetSymbolType GetState_SymbolType();
        bool GetState_IsSolid();
        string GetState_SchSheetFullPath();
        ISch_SheetFileName GetState_SchSheetFileName();
        bool GetState_ShowHiddenFields();
        ISch_SheetName GetState_SchSheetName();
        void SetState_LineWidth(TSize value);
        void SetState_IsSolid(bool value);
        void RemoveSchObject(ISch_BasicContainer container);
        void AddSchObject(ISch_BasicContainer container);
        void SetState_ShowHiddenFields(bool value);
        string GetState_VaultGUID();
        string GetState_ItemGUID();
        string GetState_RevisionGUID();
        TBusTextStyle GetState_BusTextStyle();
        void SetState_BusTextStyle(TBusTextStyle value);
    }
}
