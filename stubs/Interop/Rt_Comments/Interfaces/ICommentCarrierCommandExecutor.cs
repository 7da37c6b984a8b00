// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentCarrierCommandExecutor.
namespace Rt_Comments.Interfaces
{
    public interface ICommentCarrierCommandExecutor
    {
    }
}
