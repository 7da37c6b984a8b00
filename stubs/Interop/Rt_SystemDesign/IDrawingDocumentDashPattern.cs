// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingDocumentDashPattern.
namespace Rt_SystemDesign
{
    public interface IDrawingDocumentDashPattern
    {
        int GetId();
        bool GetIsSystem();
        string GetName();
        void SetName(string value);
        double[] GetPattern();
        void SetPattern(double[] value);
    }
}
