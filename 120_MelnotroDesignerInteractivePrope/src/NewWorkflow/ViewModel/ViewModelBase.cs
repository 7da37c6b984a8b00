using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// Holds the selected data objects a view model (a property row or a part of one) reads and
    /// edits, until they are released.
    /// </summary>
    public abstract class ViewModelBase<TDataObject> : NotifyPropertyChangedBase
        where TDataObject : class
    {
        private IReadOnlyList<TDataObject> dataObjects;

        protected ViewModelBase(IReadOnlyList<TDataObject> dataObjects)
        {
            this.dataObjects = dataObjects ?? Array.Empty<TDataObject>();
        }

        /// <summary>
        /// The selection as given, released or not.
        /// </summary>
        protected IReadOnlyList<TDataObject> DataObjectsUnchecked => dataObjects;

        /// <summary>
        /// The selection, empty once the row has released it.
        /// </summary>
        public IReadOnlyList<TDataObject> DataObjectsChecked => dataObjects;

        /// <summary>
        /// False once the selection is released (or when it was empty).
        /// </summary>
        protected bool DataObjectsValid => dataObjects.Count > 0;

        protected TDataObject FirstObjectUnchecked => dataObjects[0];

        /// <summary>
        /// True when more than one object is selected.
        /// </summary>
        public bool IsMultiselect => dataObjects.Count > 1;

        public void ReleaseDataObjectsBase()
        {
            dataObjects = Array.Empty<TDataObject>();
        }

        /// <summary>
        /// True when every selected object has the same value, so the row can show it.
        /// </summary>
        protected bool GetIsPropertyValueDefined<TValue>(Func<TDataObject, TValue> getValue)
        {
            return DataObjectsChecked.Select(getValue).Distinct().Count() <= 1;
        }

        /// <summary>
        /// The first object's value, or the default once the selection is released.
        /// </summary>
        protected TValue GetFromFirstObjectChecked<TValue>(Func<TDataObject, TValue> getValue)
        {
            return dataObjects.Count == 0 ? default : getValue(dataObjects[0]);
        }

        /// <summary>
        /// Every selected object's value, in the selection's order.
        /// </summary>
        protected Queue<TValue> GetDataObjectsValuesUnchecked<TValue>(Func<TDataObject, TValue> getValue)
        {
            return new Queue<TValue>(DataObjectsUnchecked.Select(getValue));
        }
    }
}
