// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentThreadList: the threads handed to a document.
namespace Rt_Comments.Interfaces
{
    public interface ICommentThreadList
    {
        int GetCount();
        ICommentThread GetThread(int index);
    }
}
