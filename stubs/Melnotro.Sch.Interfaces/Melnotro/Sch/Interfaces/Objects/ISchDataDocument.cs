// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataDocument.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataDocument : ISchDataObject
    {
        bool GetUseCustomSheet();
        int GetCustomX();
        int GetCustomY();
        int GetCustomXZones();
        int GetCustomYZones();
        int GetCustomMarginWidth();
        TSheetStyle GetSheetStyle();
        TSheetOrientation GetWorkspaceOrientation();
        bool GetHotSpotGridOn();
        void SetHotSpotGridOn(bool value);
        int GetHotSpotGridSize();
        void SetHotSpotGridSize(int value);
        void SetSheetStyle(TSheetStyle value);
        int GetSystemFont();
        void SetSystemFont(int value);
        TSheetDocumentBorderStyle GetDocumentBorderStyle();
        void SetDocumentBorderStyle(TSheetDocumentBorderStyle value);
        void SetWorkspaceOrientation(TSheetOrientation value);
        bool GetBorderOn();
        void SetBorderOn(bool value);
        bool GetTitleBlockOn();
        void SetTitleBlockOn(bool value);
        uint GetColor();
        void SetColor(uint value);
        uint GetAreaColor();
        void SetAreaColor(uint value);
        bool GetSnapGridOn();
        void SetSnapGridOn(bool value);
        int GetSnapGridSize();
        void SetSnapGridSize(int value);
        bool GetVisibleGridOn();
        void SetVisibleGridOn(bool value);
        int GetVisibleGridSize();
        void SetVisibleGridSize(int value);
        void SetCustomX(int value);
        void SetCustomY(int value);
        void SetUseCustomSheet(bool value);
        bool GetShowHiddenPins();
        void SetShowHiddenPins(bool value);
        bool GetReferenceZonesOn();
        void SetReferenceZonesOn(bool value);
        void SetCustomXZones(int value);
        void SetCustomYZones(int value);
        void SetCustomMarginWidth(int value);
        bool GetShowTemplateGraphics();
        void SetShowTemplateGraphics(bool value);
        TUnit GetDisplayUnit();
        void SetDisplayUnit(TUnit value);
        TSheetReferenceZoneStyle GetReferenceZoneStyle();
        void SetReferenceZoneStyle(TSheetReferenceZoneStyle value);
        string GetTemplateFileName();
        void SetTemplateFileName(string value);
        string GetReleaseVaultGUID();
        void SetReleaseVaultGUID(string value);
        string GetReleaseItemGUID();
        void SetReleaseItemGUID(string value);
        string GetItemRevisionGUID();
        void SetItemRevisionGUID(string value);
        string GetTemplateVaultGUID();
        void SetTemplateVaultGUID(string value);
        string GetTemplateItemGUID();
        void SetTemplateItemGUID(string value);
        string GetTemplateRevisionGUID();
        void SetTemplateRevisionGUID(string value);
        string GetTemplateVaultHRID();
        void SetTemplateVaultHRID(string value);
        string GetTemplateRevisionHRID();
        void SetTemplateRevisionHRID(string value);
        string GetPropsVaultGUID();
        void SetPropsVaultGUID(string value);
        string GetPropsRevisionGUID();
        void SetPropsRevisionGUID(string value);
        string GetFileVersionInfo();
        void SetFileVersionInfo(string value);
        void MarkFontEntryInFontTable();
        int GetMinorVersion();
        void SetMinorVersion(int value);
    }
}
