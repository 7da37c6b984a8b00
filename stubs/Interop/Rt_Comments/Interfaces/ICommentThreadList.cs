// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentThreadList.
namespace Rt_Comments.Interfaces
{
    public interface ICommentThreadList
    {
    }
}
