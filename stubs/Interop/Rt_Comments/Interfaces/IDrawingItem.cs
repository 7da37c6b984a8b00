// Stand-in for the host's interop interface Rt_Comments.Interfaces.IDrawingItem.
namespace Rt_Comments.Interfaces
{
    public interface IDrawingItem
    {
    }
}
