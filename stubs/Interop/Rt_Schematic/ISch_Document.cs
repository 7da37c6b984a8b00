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
        void SetState_SystemFont(int value);
        void SetState_Unit(TUnit value);
        void SetState_HotspotGridOn(bool value);
        void SetState_HotspotGridSize(int value);
        void SetState_BorderOn(bool value);
        void SetState_SnapGridOn(bool value);
        void SetState_SnapGridSize(int value);
        void SetState_VisibleGridOn(bool value);
        void SetState_VisibleGridSize(int value);
        void SetState_SheetStyle(TSheetStyle value);
        void SetState_TemplateFileName(string value);
        void SetState_ReferenceZonesOn(bool value);
        void SetState_ReferenceZoneStyle(TSheetReferenceZoneStyle value);
        void SetState_UseCustomSheet(bool value);
        void SetState_SheetSizeX(int value);
        void SetState_SheetSizeY(int value);
        void SetState_SheetZonesX(int value);
        void SetState_SheetZonesY(int value);
        void SetState_SheetMarginWidth(int value);
        void SetState_CustomX(int value);
        void SetState_CustomY(int value);
        void SetState_CustomXZones(int value);
        void SetState_CustomYZones(int value);
        void SetState_CustomMarginWidth(int value);
        void SetState_DocumentBorderStyle(TSheetDocumentBorderStyle value);
        void SetState_WorkspaceOrientation(TSheetOrientation value);
        void SetState_ShowTemplateGraphics(bool value);
        bool GetState_TitleBlockOn();
        void SetState_TitleBlockOn(bool value);
        int GetState_SheetNumberSpaceSize();
        void SetState_SheetNumberSpaceSize(int value);
        TUnitSystem GetState_UnitSystem();
    }
}
