/*
 * Holds the key names for notification, preferences and document values, plus the character that
 * separates several values inside one string.
 */
namespace RT_NotificationContext
{
    public class Consts
    {
        /// <summary>
        /// Splitting "a;b" on this character gives two values, a and b.
        /// </summary>
        public const char cNotificationValueDelimiter = ';';

        public const string cNotificationGuid = "NotificationGuid";
        public const string cNotificationGuids = "NotificationGuids";
        public const string cNotificationType = "Type";
        public const string cNotificationCode = "Code";

        public const string cPreferencesServerName = "PreferencesServerName";
        public const string cPreferencesPageName = "PreferencesPageName";

        public const string cDocumentOpenDocumentId = "OpenDocumentId";
        public const string cDocumentNotificationFileName = "FileName";
        public const string cDocumentNotificationOldFileName = "OldFileName";
        public const string cDocumentRenamedNotificationNewFileName = "NewFileName";
        public const string cDocumentRenamedNotificationProjectFileName = "ProjectFileName";
    }
}
