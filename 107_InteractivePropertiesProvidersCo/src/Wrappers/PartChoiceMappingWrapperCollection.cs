/*
 * Binds the wrapper-group collection to IPartChoiceMappingWrapper items; both constructors forward
 * the owning data objects, and optionally a view model, to the base without adding behavior.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.Collections.Generic;

namespace InteractiveProperties.Providers.ComponentSync.DataModel.Wrappers
{
    public class PartChoiceMappingWrapperCollection : ViewModelWrapperGroupEditCollection<IPartChoiceMappingWrapper>
    {
        public PartChoiceMappingWrapperCollection(IEnumerable<IDataObject> dataObjects): base(dataObjects)
        {
        }

        public PartChoiceMappingWrapperCollection(IEnumerable<IDataObject> dataObjects, IViewModel viewModel) : base(dataObjects, viewModel)
        {
        }
    }
}
