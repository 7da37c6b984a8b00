// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectText.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectText : IDrawingPrimitive
    {
        object GetPrimitiveFont();
        double GetStartPointX();
        void SetStartPointX(double value);
        double GetStartPointY();
        void SetStartPointY(double value);
        double GetWidth();
        void SetWidth(double value);
        double GetHeight();
        void SetHeight(double value);
        bool GetUseDocumentFont();
        void SetUseDocumentFont(bool value);
        FontStyle GetFontStyle();
        void SetFontStyle(FontStyle value);
        string GetText();
        void SetText(string value);
        bool GetClipTextToBounds();
        void SetClipTextToBounds(bool value);
        int GetRotation();
        void SetRotation(int value);
        int GetHorizontalAlignment();
        void SetHorizontalAlignment(int value);
        int GetVerticalAlignment();
        void SetVerticalAlignment(int value);
    }
}
