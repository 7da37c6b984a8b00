using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow
{
    /// <summary>
    /// Base of a property row of the new workflow: it holds the selected data objects the row edits
    /// until they are released, and tells the panel which other rows its changes affect.
    /// </summary>
    public abstract class PropertyViewModelBase<TDataObject> : NotifyPropertyChangedBase, IPropertyViewModelBase
        where TDataObject : class, IDataObject
    {
        private IReadOnlyList<TDataObject> dataObjects;

        protected PropertyViewModelBase(IReadOnlyList<TDataObject> dataObjects)
        {
            this.dataObjects = dataObjects ?? Array.Empty<TDataObject>();
        }

        /// <summary>
        /// Raised with the ids of the rows that must read their values again after this row wrote one.
        /// </summary>
        public event Action<Guid[]> DependentPropertiesChanged;

        public Guid PropertyId => GetType().GUID;

        public abstract string PropAutomationId { get; }

        public abstract Guid[] DependentPropertiesIds { get; }

        public bool IsReadOnly => IsReadOnlyOverride();

        /// <summary>
        /// The selection as given, released or not.
        /// </summary>
        protected IReadOnlyList<TDataObject> DataObjectsUnchecked => dataObjects;

        /// <summary>
        /// The selection, empty once the row has released it.
        /// </summary>
        protected IReadOnlyList<TDataObject> DataObjectsChecked => dataObjects;

        public abstract void Update();

        public abstract void ReleaseDataObjects();

        /// <summary>
        /// The strings a search of the panel matches this row by.
        /// </summary>
        protected abstract IEnumerable<string> GetSearchableStrings();

        protected virtual bool IsReadOnlyOverride() => false;

        protected void ReleaseDataObjectsBase()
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
        /// Runs the setter on every selected object, then announces the property.
        /// </summary>
        protected void SetValue(Action<TDataObject> setter, [CallerMemberName] string propertyName = null)
        {
            foreach (var dataObject in DataObjectsChecked)
            {
                setter(dataObject);
            }

            OnPropertyChanged(propertyName);
        }

        protected void InvokeNotifyDependentProperties()
        {
            if (DependentPropertiesIds.Length > 0)
            {
                DependentPropertiesChanged?.Invoke(DependentPropertiesIds);
            }
        }
    }
}
