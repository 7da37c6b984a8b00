/*
 * Shared string constants for the comments UI: two group names, a comment length limit stored as
 * text, a comment source label and a tag value.
 */
namespace Melnotro.Comments.UI.Utilities
{
    internal static class Consts
    {
        public static readonly string LearMoreTag              = "comments-panel";
        public static readonly string ProjectCommentsGroupName = "Project Comments";
        public static readonly string GeneralTasksGroupName    = "General Tasks";

        public static readonly string DefaultCommentLengthLimit = "2000";

        public static readonly string CommentSourcePanel = "Panel";
    }
}
