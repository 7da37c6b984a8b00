/*
 * Binds the wrapper-group collection to IParameterMappingWrapper items, passing the owning data
 * objects and, optionally, a view model straight to the base constructor without adding behavior.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.Collections.Generic;

namespace InteractiveProperties.Providers.ComponentSync.DataModel.Wrappers
{
    public class ParameterMappingWrapperCollection : ViewModelWrapperGroupEditCollection<IParameterMappingWrapper>
    {
        public ParameterMappingWrapperCollection(IEnumerable<IDataObject> dataObjects) : base(dataObjects)
        {
        }

        public ParameterMappingWrapperCollection(IEnumerable<IDataObject> dataObjects, IViewModel viewModel) : base(dataObjects, viewModel)
        {
        }
    }
}
