// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectWithMatedEntry.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectWithMatedEntry
    {
        IDrawingPrimitive GetMatedEntry();
    }
}
