using Rt_Comments.Interfaces;

namespace Melnotro.Comments.Contracts
{
    /// <summary>
    /// The comments server module as the host reaches it: the service documents call.
    /// </summary>
    public interface ICommentServerModule
    {
        ICommentService GetCommentService();
    }
}
