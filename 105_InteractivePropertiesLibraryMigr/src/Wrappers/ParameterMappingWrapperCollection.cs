/*
 * A collection of parameter-mapping editors built on ViewModelWrapperGroupEditCollection. Each
 * constructor passes its data objects, items and view model straight to the base. The only thing
 * this class adds is a lookup by server parameter name.
 */
using LibraryMigrator.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.Collections.Generic;

namespace InteractiveProperties.LibraryMigrator.DataModel.Wrappers
{
    public class ParameterMappingWrapperCollection : ViewModelWrapperGroupEditCollection<IParameterMapping>
    {
        public ParameterMappingWrapperCollection(IEnumerable<IDataObject> dataObjects)
            : base(dataObjects)
        {
        }

        public ParameterMappingWrapperCollection(IEnumerable<IDataObject> dataObjects, IEnumerable<IParameterMapping> items)
            : base(dataObjects, items)
        {
        }

        public ParameterMappingWrapperCollection(IEnumerable<IDataObject> dataObjects, IEnumerable<IParameterMapping> items, IViewModel viewModel)
            : base(dataObjects, items, viewModel)
        {
        }
        public ParameterMappingWrapperCollection(IEnumerable<IDataObject> dataObjects, IViewModel viewModel)
            : base(dataObjects, viewModel)
        {
        }

        /// <summary>
        /// Scans Items in order and compares each ServerParameter with Utils.IsSameText. It returns
        /// on the first match, and returns false for an empty collection.
        /// </summary>
        public bool Exists(string parameterName)
        {
            foreach (IParameterMapping mapping in Items)
            {
                if (Utils.IsSameText(mapping.ServerParameter, parameterName)) return true;
            }

            return false;
        }
    }
}
