// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectNoteElement.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectNoteElement
    {
        string GetText();
        void SetText(string value);
        int GetBorderStyle();
        void SetBorderStyle(int value);
    }
}
