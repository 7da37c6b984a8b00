// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Interfaces.INotificationSelectionChanged: the migrator document's selection changed.
using RT_ClientServerInterface;

namespace LibraryMigrator.Contracts.Interfaces
{
    public interface INotificationSelectionChanged : ITypedNotification
    {
    }
}
