// Stand-in for the host's interop interface Rt_Schematic.ISch_ReuseSheetSymbol.
namespace Rt_Schematic
{
    public interface ISch_ReuseSheetSymbol : ISch_SheetSymbol
    {
        ISch_Parameter GetState_SchDesignator();
        bool GetState_DesignatorLocked();
        void SetState_DesignatorLocked(bool value);
        string GetState_BlockDescription();
        void SetState_BlockDescription(string value);
        string GetState_DesignItemId();
        void SetState_DesignItemId(string value);
        string GetState_SourceLibraryName();
        string GetState_BlockVaultGUID();
        string GetState_BlockItemGUID();
        string GetState_BlockItemRevisionGUID();
        string GetState_SchSnippetItemRevisionGUID();
        string GetState_SchSnippetItemGUID();
        string GetState_PcbSnippetItemRevisionGUID();
        string GetState_PcbSnippetItemGUID();
    }
}
