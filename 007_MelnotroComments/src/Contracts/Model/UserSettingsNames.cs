/*
 * Holds the string keys for user settings as constants, so every reader and writer of a setting
 * uses the same name. Each value equals the name of its constant.
 */
namespace Melnotro.Comments.Contracts.Model
{
    public static class UserSettingsNames
    {
        public const string UserFrom = "UserFrom";
        public const string CurrentDocumentOnly = "CurrentDocumentOnly";
        public const string UnresolvedOnly = "UnresolvedOnly";
        public const string NotificationType = "NotificationType";
        public const string FilterEnabled = "FilterEnabled";
        public const string ShowCommentsOnDocument = "ShowCommentsOnDocument";
        public const string TasksOnly = "TasksOnly";
    }
}
