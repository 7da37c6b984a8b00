namespace Melnotro.Comments.UI.Models
{
    /// <summary>
    /// Values of CommentThread.Status, as the comments service stores them.
    /// </summary>
    public static class CommentStatus
    {
        public const int Resolved = 0;
        public const int Opened = 1;
    }
}
