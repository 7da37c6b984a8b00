using System.Collections.Generic;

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
    }
}
