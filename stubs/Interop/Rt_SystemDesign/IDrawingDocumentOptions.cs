// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingDocumentOptions.
namespace Rt_SystemDesign
{
    public interface IDrawingDocumentOptions
    {
        object GetZoneOrigin();
        void SetZoneOrigin(object value);
        KeyValuePair[] GetAvailableZoneOrigin();
        object GetLetterPosition();
        void SetLetterPosition(object value);
        KeyValuePair[] GetAvailableLetterPosition();
        bool GetIterateZones();
        void SetIterateZones(bool value);
        bool GetShowZones();
        void SetShowZones(bool value);
        int GetHorizontalZoneCount();
        void SetHorizontalZoneCount(int value);
        int GetVerticalZoneCount();
        void SetVerticalZoneCount(int value);
        double GetTopMargin();
        void SetTopMargin(double value);
        double GetLeftMargin();
        void SetLeftMargin(double value);
        double GetRightMargin();
        void SetRightMargin(double value);
        double GetBottomMargin();
        void SetBottomMargin(double value);
        SheetSizingMode GetSheetSizingMode();
        void SetSheetSizingMode(SheetSizingMode value);
        double GetSheetWidth();
        void SetSheetWidth(double value);
        double GetSheetHeight();
        void SetSheetHeight(double value);
        object GetStandartSheetTemplate();
        void SetStandartSheetTemplate(object value);
        KeyValuePair[] GetAvailableStandartSheetTemplates();
        void RefreshTemplates();
        string GetAvailableSheetTemplatesFilter();
        string GetTemplatesFolder();
        string GetTemplateFileName();
        void SetTemplateFileName(string value);
        string GetSelectedTemplate();
        void SetSelectedTemplate(string value);
    }
}
