// Stand-in for the host's interop constants Rt_Comments.Interfaces.TCommentStatus: the values a comment thread's status takes.

namespace Rt_Comments.Interfaces
{
    public static class TCommentStatus
    {
        public const int usResolved = 0;
        public const int usOpened = 1;
    }
}
