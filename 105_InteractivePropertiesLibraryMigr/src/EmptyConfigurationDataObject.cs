/*
 * Wraps an empty-configuration entity for the properties panel; it adds no settings and only
 * reports the EmptyConfiguration id, which the factory matches when it picks this type.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using LibraryMigrator.Contracts;
using LibraryMigrator.Contracts.Interfaces;

namespace InteractiveProperties.LibraryMigrator.DataModel
{
    public class EmptyConfigurationDataObject : LmBaseDataObject
    {
        public EmptyConfigurationDataObject()
        {
        }

        public EmptyConfigurationDataObject(IEmptyConfiguration parentObject, IDataObjectHelper dataObjectHelper)
            :base(parentObject, dataObjectHelper)
        {
        }

        public override int ObjectId => (int)LibraryMigratorEntityId.EmptyConfiguration;
    }
}
