/*
 * Checks the registrations the engine's Bootstrapper makes in a child of a DependencyContainer.
 * Three engine services resolve to the same instance every time, ParameterValueConvertor resolves
 * to a new instance each time, and IMigrationDirectoryService resolves to
 * MigrationDirectoryService.
 */
using LibraryMigrator.Contracts.Interfaces;
using LibraryMigrator.Engine.Interfaces;
using LibraryMigrator.Engine.Services;
using LibraryMigrator.Infrastructure.InversionOfControl;
using Xunit;

namespace Components.Tests
{
    public class LibraryMigratorTests
    {
        [Fact]
        public void EngineServicesAreSingletonsAndHelpersAreNewOnEachResolve()
        {
            var module = new DependencyContainer();
            var first = module.CreateChild();
            LibraryMigrator.Engine.Bootstrapper.Initialize(first);

            Assert.Same(first.Resolve<ILibraryMigratorService>(), first.Resolve<ILibraryMigratorService>());
            Assert.Same(first.Resolve<IVaultSettingsStorage>(), first.Resolve<IVaultSettingsStorage>());
            Assert.Same(first.Resolve<Rt_EDMS.IParameterValueConvertorFactory>(), first.Resolve<Rt_EDMS.IParameterValueConvertorFactory>());
            // Resolving twice and comparing shows whether a registration is shared or created
            // anew.
            Assert.NotSame(first.Resolve<ParameterValueConvertor>(), first.Resolve<ParameterValueConvertor>());
            Assert.IsType<MigrationDirectoryService>(first.Resolve<IMigrationDirectoryService>());
        }
    }
}
