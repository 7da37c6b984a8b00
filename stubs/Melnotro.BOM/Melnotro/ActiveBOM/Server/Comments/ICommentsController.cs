// Stand-in for the ActiveBOM document server's Melnotro.ActiveBOM.Server.Comments.ICommentsController: the BOM document's link to the comments plug-in.
using Rt_Comments.Interfaces;

namespace Melnotro.ActiveBOM.Server.Comments
{
    public interface ICommentsController
    {
        ICommentService CommentService { get; }
        bool GetIsCommentingEnabled();
        bool TryGetCommentedEntry(ICommentThread thread, out ICommentedEntry entry);
    }
}
