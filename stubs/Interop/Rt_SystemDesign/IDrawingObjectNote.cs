// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectNote.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectNote : IDrawingPrimitive
    {
        void AddElement(int borderStyle, string value);
        void RemoveElement(IDrawingObjectNoteElement element);
        IDrawingObjectNoteElement[] GetElements();
        void MoveUpElement(IDrawingObjectNoteElement element);
        void MoveDownElement(IDrawingObjectNoteElement element);
        string GetTitle();
        void SetTitle(string value);
        bool GetTitleVisible();
        void SetTitleVisible(bool value);
        bool GetTitleUseDocumentFont();
        void SetTitleUseDocumentFont(bool value);
        FontStyle GetTitleFontStyle();
        void SetTitleFontStyle(FontStyle value);
        bool GetElementeUseDocumentFont();
        void SetElementUseDocumentFont(bool value);
        FontStyle GetElementTitleFontStyle();
        void SetElementFontStyle(FontStyle value);
        double GetElementHorizontalSpacing();
        void SetElementHorizontalSpacing(double value);
        double GetElementVerticalSpacing();
        void SetElementVerticalSpacing(double value);
        double GetStartPointX();
        void SetStartPointX(double value);
        double GetStartPointY();
        void SetStartPointY(double value);
        double GetWidth();
        void SetWidth(double value);
    }
}
