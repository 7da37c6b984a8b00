// Stand-in for the library migration engine's service LibraryMigrator.Engine.Services.VaultSettingsStorage: the engine is not rebuilt.
using LibraryMigrator.Contracts.Interfaces;

namespace LibraryMigrator.Engine.Services
{
    public class VaultSettingsStorage : IVaultSettingsStorage
    {
    }
}
