// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentList.
namespace Rt_Comments.Interfaces
{
    public interface ICommentList
    {
    }
}
