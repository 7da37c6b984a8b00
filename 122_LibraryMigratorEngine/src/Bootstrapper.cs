/*
 * Registers the engine's services in the given dependency container. Four interfaces map to
 * singleton implementations. The parameter value convertor factory is registered as a singleton.
 * Two concrete types are registered without a stated lifetime. The calls are chained, so each
 * Register returns the container.
 */
using LibraryMigrator.Contracts.Interfaces;
using LibraryMigrator.Engine.Interfaces;
using LibraryMigrator.Engine.Services;
using LibraryMigrator.Infrastructure.InversionOfControl;

namespace LibraryMigrator.Engine
{
    public static class Bootstrapper
    {
        public static void Initialize(DependencyContainer container)
        {
            container
                .Register<ILibraryMigratorService, LibraryMigratorService>(Lifetime.Singleton)
                .Register<IServerDataProvider, ServerDataProvider>(Lifetime.Singleton)
                .Register<IMigrationDirectoryService, MigrationDirectoryService>(Lifetime.Singleton)
                .Register<IVaultSettingsStorage, VaultSettingsStorage>(Lifetime.Singleton)
                .RegisterInstanceFactoryMethodFor<Rt_EDMS.IParameterValueConvertorFactory>(EDP.Utils.CreateEDMS_ParameterValueConvertorFactory(), Lifetime.Singleton)
                .Register<ParameterValueConvertor>()
                .Register<ServerParameterFactory>();
        }
    }
}
