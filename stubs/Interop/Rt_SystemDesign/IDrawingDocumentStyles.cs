// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingDocumentStyles.
namespace Rt_SystemDesign
{
    public interface IDrawingDocumentStyles
    {
        IDrawingDocumentDashPattern[] GetDashPatterns();
        void AddDashPattern();
        void RemoveDashPattern(int id);
        void ResetDashPatterns();
        IDrawingDocumentThicknessPattern[] GetThicknessPatterns();
        void AddThicknessPattern();
        void RemoveThicknessPattern(int id);
        void ResetThicknessPatterns();
    }
}
