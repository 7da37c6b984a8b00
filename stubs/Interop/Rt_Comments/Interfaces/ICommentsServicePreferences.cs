// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentsServicePreferences: the comments service's display settings.
namespace Rt_Comments.Interfaces
{
    public interface ICommentsServicePreferences
    {
        bool SchShowCommentThreads();
    }
}
