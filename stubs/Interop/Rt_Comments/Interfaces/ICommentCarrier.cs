// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentCarrier.
namespace Rt_Comments.Interfaces
{
    public interface ICommentCarrier
    {
    }
}
