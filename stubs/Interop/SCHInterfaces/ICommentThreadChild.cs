// Stand-in for the host's interop interface SCHInterfaces.ICommentThreadChild: a graphical part of a review comment thread.
namespace SCHInterfaces
{
    public interface ICommentThreadChild : IGraphicalObject
    {
        ICommentThread GetCommentThread();
    }
}
