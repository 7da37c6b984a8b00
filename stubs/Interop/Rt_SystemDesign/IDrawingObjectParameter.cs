// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectParameter.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectParameter : ILinkedPropertySource
    {
        string GetName();
        void SetName(string value);
    }
}
