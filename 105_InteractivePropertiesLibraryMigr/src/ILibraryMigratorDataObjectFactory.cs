/*
 * Adds no members of its own; it gives the migrator's data object factory a separate interface to
 * register and inject.
 */
namespace InteractiveProperties.LibraryMigrator.DataModel
{
    internal interface ILibraryMigratorDataObjectFactory : Melnotro.Designer.InteractiveProperties.Contracts.IDataObjectFactory
    {
    }
}
