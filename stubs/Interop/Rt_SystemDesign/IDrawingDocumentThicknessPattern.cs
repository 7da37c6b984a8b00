// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingDocumentThicknessPattern.
namespace Rt_SystemDesign
{
    public interface IDrawingDocumentThicknessPattern
    {
        int GetId();
        bool GetIsSystem();
        double GetThicknessInMm();
        string GetName();
        void SetName(string value);
        string GetThickness();
        void SetThickness(string value);
    }
}
