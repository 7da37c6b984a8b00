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
        {
            DataObjects = dataObjects;
            ViewModel = viewModel;
            if (items != null)
            {
                AddRange(items);
            }
        }

        public IEnumerable<IDataObject> DataObjects { get; }

        public IViewModel ViewModel { get; }

        /// <summary>The value the selected rows share; default where they differ or none is selected.</summary>
        protected TResult GetValue<TResult>(Func<T, TResult> getter)
        {
            var values = SelectedItems.Select(getter).Distinct().Take(2).ToList();
            return values.Count == 1 ? values[0] : default;
        }

        /// <summary>True where every selected row has the same value.</summary>
        protected bool IsDefinedValue<TResult>(Func<T, TResult> getter)
        {
            return SelectedItems.Select(getter).Distinct().Take(2).Count() < 2;
        }

        /// <summary>Writes a value to every selected row.</summary>
        protected void SetValue(Action<T> setter)
        {
            foreach (var item in SelectedItems.ToList())
            {
                setter(item);
            }
        }

        protected void NotifyPropertyChange(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
