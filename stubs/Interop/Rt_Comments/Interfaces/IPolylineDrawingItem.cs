// Stand-in for the host's interop interface Rt_Comments.Interfaces.IPolylineDrawingItem.
namespace Rt_Comments.Interfaces
{
    public interface IPolylineDrawingItem : IDrawingItem
    {
    }
}
