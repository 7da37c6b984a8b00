/*
 * A collection of part-choice mapping editors. Every constructor forwards its data objects, items
 * and view model unchanged to ViewModelWrapperGroupEditCollection, and the class adds no behavior
 * of its own.
 */
using LibraryMigrator.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.Collections.Generic;

namespace InteractiveProperties.LibraryMigrator.DataModel.Wrappers
{
    public class PartChoiceMappingWrapperCollection : ViewModelWrapperGroupEditCollection<IPartChoiceMapping>
    {
        /// <summary>
        /// The constructors differ only in whether initial items and a view model are supplied to
        /// the base.
        /// </summary>
        public PartChoiceMappingWrapperCollection(IEnumerable<IDataObject> dataObjects)
            : base(dataObjects)
        {
        }

        public PartChoiceMappingWrapperCollection(IEnumerable<IDataObject> dataObjects, IEnumerable<IPartChoiceMapping> items)
            : base(dataObjects, items)
        {
        }

        public PartChoiceMappingWrapperCollection(IEnumerable<IDataObject> dataObjects, IEnumerable<IPartChoiceMapping> items, IViewModel viewModel)
            : base(dataObjects, items, viewModel)
        {
        }
        public PartChoiceMappingWrapperCollection(IEnumerable<IDataObject> dataObjects, IViewModel viewModel)
            : base(dataObjects, viewModel)
        {
        }
    }
}
