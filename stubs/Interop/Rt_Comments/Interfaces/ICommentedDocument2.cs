// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentedDocument2: a document that shows comment threads.

namespace Rt_Comments.Interfaces
{
    public interface ICommentedDocument2
    {
    }
}
