/*
 * Typed group-edit collection of migration checks. Each constructor passes straight to the base
 * and takes the data objects that own the collection, optionally with initial items and a view
 * model.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.LibraryMigrator.DataModel.Wrappers
{
    public class MigrationCheckWrapperCollection : ViewModelWrapperGroupEditCollection<IMigrationCheck>
    {
        /// <summary>
        /// LibraryConfigurationDataObject uses this overload and passes itself as the only data
        /// object.
        /// </summary>
        public MigrationCheckWrapperCollection(IEnumerable<IDataObject> dataObjects) : base(dataObjects)
        {
        }

        public MigrationCheckWrapperCollection(IEnumerable<IDataObject> dataObjects, IEnumerable<IMigrationCheck> items) : base(dataObjects, items)
        {
        }

        public MigrationCheckWrapperCollection(IEnumerable<IDataObject> dataObjects, IEnumerable<IMigrationCheck> items, IViewModel viewModel) : base(dataObjects, items, viewModel)
        {
        }

        public MigrationCheckWrapperCollection(IEnumerable<IDataObject> dataObjects, IViewModel viewModel) : base(dataObjects, viewModel)
        {
        }
    }
}
