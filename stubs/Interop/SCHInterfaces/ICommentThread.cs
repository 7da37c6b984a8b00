// Stand-in for the host's interop interface SCHInterfaces.ICommentThread: a review comment thread placed on a document.
namespace SCHInterfaces
{
    public interface ICommentThread : IGraphicalObject
    {
        string GetThreadId();
        void SetState(ISchDocument document, Rt_Comments.Interfaces.ICommentThread thread);
    }
}
