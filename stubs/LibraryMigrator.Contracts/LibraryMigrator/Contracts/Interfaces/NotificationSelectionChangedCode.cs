// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Interfaces.NotificationSelectionChangedCode.
namespace LibraryMigrator.Contracts.Interfaces
{
    public enum NotificationSelectionChangedCode
    {
        SelectionChanged
    }
}
