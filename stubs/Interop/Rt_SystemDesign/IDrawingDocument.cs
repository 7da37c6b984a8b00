// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingDocument.
namespace Rt_SystemDesign
{
    public interface IDrawingDocument
    {
        RT_ClientServerInterface.IServerDocument GetServerDocument();
        IDrawingDocumentParameter[] GetParameters();
        ISelectableObject[] GetSelectableObjects();
        void BeginUpdate();
        void EndUpdate();
        void AddParameter();
        void RemoveParameter(string parameterName);
        IDrawingDocumentUnits GetDocumentUnits();
        IDrawingDocumentOptions GetDocumentOptions();
        IDrawingDocumentStyles GetDocumentStyles();
        double GetGridSize();
        void SetGridSize(double value);
        uint GetGridColor();
        void SetGridColor(uint value);
        bool GetShowGrid();
        void SetShowGrid(bool value);
        bool GetSnapEnabled();
        void SetSnapEnabled(bool value);
        double GetSnapDistance();
        void SetSnapDistance(double value);
        FontStyle GetFontStyle();
        void SetFontStyle(FontStyle value);
        uint GetSheetBorderColor();
        void SetSheetBorderColor(uint value);
        uint GetSheetColor();
        void SetSheetColor(uint value);
    }
}
