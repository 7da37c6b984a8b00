// Stand-in for the host's interop interface Rt_Schematic.ISch_Document.
namespace Rt_Schematic
{
    public interface ISch_Document : ISch_ParametrizedGroup
    {
        int GetState_VisibleGridSize();
        int GetState_CustomY();
        bool GetState_SnapGridOn();
        string GetTemplateRevisionGUID();
        TSheetReferenceZoneStyle GetState_ReferenceZoneStyle();
        uint GetState_AreaColor();
        int GetState_CustomMarginWidth();
        TSheetDocumentBorderStyle GetState_DocumentBorderStyle();
        int GetState_SystemFont();
        string GetTemplateVaultGUID();
        int GetState_CustomYZones();
        TUnit GetState_Unit();
        string GetState_DocumentName();
        string GetTemplateItemGUID();
        int GetState_SheetSizeX();
        int GetState_CustomX();
        bool GetState_ShowTemplateGraphics();
        bool GetState_VisibleGridOn();
        int GetState_SheetZonesX();
        string GetState_TemplateFileName();
        int GetState_SheetSizeY();
        string GetTemplateRevisionHRID();
        string GetTemplateVaultHRID();
        int GetState_SnapGridSize();
        uint GetState_Color();
        int GetState_SheetMarginWidth();
        TSheetOrientation GetState_WorkspaceOrientation();
        bool GetState_UseCustomSheet();
        int GetState_HotspotGridSize();
        int GetState_SheetZonesY();
        bool GetState_HotspotGridOn();
        int GetState_CustomXZones();
        bool GetState_ReferenceZonesOn();
        void AddSchObject(ISch_BasicContainer schObject);
        TSheetStyle GetState_SheetStyle();
        bool GetState_BorderOn();
        void Notify_FullUpdate();
        string GenerateUniqueID();
    }
}
