using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// The rows of a grid editor of data objects: one wrapper, or one group edit per row that
    /// several selected data objects share.
    /// </summary>
    public class ViewModelWrapperGroupEditCollection<T> : ViewModelWrapperCollection<T> where T : class
    {
        public ViewModelWrapperGroupEditCollection(IEnumerable<IDataObject> dataObjects)
            : this(dataObjects, null, null)
        {
        }

        public ViewModelWrapperGroupEditCollection(IEnumerable<IDataObject> dataObjects, IEnumerable<T> items)
            : this(dataObjects, items, null)
        {
        }

        public ViewModelWrapperGroupEditCollection(IEnumerable<IDataObject> dataObjects, IViewModel viewModel)
            : this(dataObjects, null, viewModel)
        {
        }

        public ViewModelWrapperGroupEditCollection(IEnumerable<IDataObject> dataObjects, IEnumerable<T> items, IViewModel viewModel)
            : base(dataObjects, items)
        {
            ViewModel = viewModel;
        }

        public IViewModel ViewModel { get; }

        /// <summary>True where every selected row has the same value.</summary>
        protected bool IsDefinedValue<TResult>(Func<T, TResult> getter)
        {
            return SelectedItems.Select(getter).Distinct().Take(2).Count() < 2;
        }
    }
}
