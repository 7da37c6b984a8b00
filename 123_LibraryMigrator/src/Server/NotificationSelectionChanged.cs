using LibraryMigrator.Contracts.Interfaces;

namespace LibraryMigrator.Server
{
    /// <summary>
    /// Tells the panels that the migrator document's selection changed.
    /// </summary>
    public class NotificationSelectionChanged : INotificationSelectionChanged
    {
        public int GetNotificationCode() => (int)NotificationSelectionChangedCode.SelectionChanged;

        public string GetNotificationType() => LibraryMigratorServerModule.Name;

        // The change itself is the news: the panels read the selection from the document.
        public object GetNotificationData() => null;
    }
}
