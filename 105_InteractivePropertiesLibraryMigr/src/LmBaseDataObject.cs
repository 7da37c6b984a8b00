/*
 * Common base for the migrator's data objects. Its parameterised constructor accepts only library
 * migrator entities as parents, and every derived object reports the Misc domain.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using LibraryMigrator.Contracts.Interfaces;

namespace InteractiveProperties.LibraryMigrator.DataModel
{
    public abstract class LmBaseDataObject : Melnotro.Designer.InteractiveProperties.DataModel.BaseDataObject
    {
        protected LmBaseDataObject()
        {
        }

        protected LmBaseDataObject(ILibraryMigratorEntity parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper)
        {
        }

        public override DataObjectDomain GetDomain()
        {
            return DataObjectDomain.Misc;
        }
    }
}
