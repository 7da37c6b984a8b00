// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Interfaces.IVaultSettingsStorage.
namespace LibraryMigrator.Contracts.Interfaces
{
    public interface IVaultSettingsStorage
    {
    }
}
