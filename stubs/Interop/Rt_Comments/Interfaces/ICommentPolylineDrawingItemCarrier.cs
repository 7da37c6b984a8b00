// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentPolylineDrawingItemCarrier.
namespace Rt_Comments.Interfaces
{
    public interface ICommentPolylineDrawingItemCarrier : ICommentDrawingItemCarrier
    {
    }
}
