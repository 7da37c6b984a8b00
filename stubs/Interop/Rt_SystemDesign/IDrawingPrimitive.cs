// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingPrimitive.
namespace Rt_SystemDesign
{
    public interface IDrawingPrimitive
    {
        IDrawingDocument GetGraphicalDocument();
    }
}
