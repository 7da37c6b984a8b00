// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingDocumentParameter.
namespace Rt_SystemDesign
{
    public interface IDrawingDocumentParameter
    {
        string GetName();
        void SetName(string value);
        string GetValue();
        void SetValue(string value);
        bool GetIsEditable();
        bool GetIsSystem();
        bool GetIsProject();
    }
}
