/*
 * Turns library migrator entities into panel data objects by switching on their ObjectId, and
 * never produces a data object for an external process.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using LibraryMigrator.Contracts.Interfaces;

namespace InteractiveProperties.LibraryMigrator.DataModel
{
    internal class LibraryMigratorDataObjectFactory : ILibraryMigratorDataObjectFactory
    {
        public IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            // Objects that are not migrator entities fall through to the null return, and so do
            // entities whose id is neither Library nor EmptyConfiguration.
            if(externalObject is ILibraryMigratorEntity libraryMigratorEntity)
            {
                switch (libraryMigratorEntity.ObjectId)
                {
                    case global::LibraryMigrator.Contracts.LibraryMigratorEntityId.Library:
                        // Both cases pass a null helper and cast according to the id, so an entity
                        // that reports one of these ids without implementing the matching
                        // interface throws InvalidCastException.
                        return new LibraryConfigurationDataObject((ILibraryConfiguration)libraryMigratorEntity, null);
                    case global::LibraryMigrator.Contracts.LibraryMigratorEntityId.EmptyConfiguration:
                        return new EmptyConfigurationDataObject((IEmptyConfiguration)libraryMigratorEntity, null);
                }
            }

            return null;
        }

        /// <summary>The library migrator runs no interactive process, so there is none to wrap.</summary>
        public IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            return null;
        }
    }
}
