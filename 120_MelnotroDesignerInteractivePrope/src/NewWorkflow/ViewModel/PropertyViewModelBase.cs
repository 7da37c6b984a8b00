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
    public abstract class PropertyViewModelBase<TDataObject> : ViewModelBase<TDataObject>, IPropertyViewModelBase
        where TDataObject : class, IDataObject
    {
        protected PropertyViewModelBase(IReadOnlyList<TDataObject> dataObjects)
            : base(dataObjects)
        {
        }

        /// <summary>
        /// Raised with the ids of the rows that must read their values again after this row wrote one.
        /// </summary>
        public event Action<Guid[]> DependentPropertiesChanged;

        public Guid PropertyId => GetType().GUID;

        public abstract string PropAutomationId { get; }

        public abstract Guid[] DependentPropertiesIds { get; }

        /// <summary>
        /// Read-only when the row is marked always read-only, else as the row decides.
        /// </summary>
        public bool IsReadOnly => GetType().IsDefined(typeof(ViewModel.ReusableProperties.IsAlwaysReadOnlyAttribute), true) || IsReadOnlyOverride();

        public bool IsVisible => IsVisibleOverride();

        /// <summary>
        /// True when the panel shows the row at once instead of after the light rows.
        /// </summary>
        public virtual bool IsInstantUiLoading => false;

        /// <summary>
        /// Set once the panel is about to release the selection; work started before it stops.
        /// </summary>
        public bool IsReleaseDataObjectsScheduled { get; private set; }

        /// <summary>
        /// The panel's search text; the row narrows what it shows by it.
        /// </summary>
        public string SearchText
        {
            get => searchText;
            set
            {
                if (searchText == value)
                {
                    return;
                }

                searchText = value;
                OnSearchTextChanged();
                OnPropertyChanged(nameof(SearchText));
            }
        }

        private string searchText;

        public void ScheduleReleaseDataObjects()
        {
            IsReleaseDataObjectsScheduled = true;
            OnReleaseDataObjectsScheduledOverride();
        }

        /// <summary>
        /// Called once every row of the selection has been created.
        /// </summary>
        public virtual void OnAllPropertiesLoaded()
        {
        }

        /// <summary>
        /// An update that only goes from the data to the row; by default a full update.
        /// </summary>
        public virtual void DirectionalUpdate() => Update();

        protected virtual void OnSearchTextChanged()
        {
        }

        protected virtual void OnReleaseDataObjectsScheduledOverride()
        {
        }

        protected virtual bool IsVisibleOverride() => true;

        public abstract void Update();

        public abstract void ReleaseDataObjects();

        /// <summary>
        /// The strings a search of the panel matches this row by.
        /// </summary>
        protected abstract IEnumerable<string> GetSearchableStrings();

        protected virtual bool IsReadOnlyOverride() => false;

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

        public void InvokeNotifyDependentProperties()
        {
            if (DependentPropertiesIds.Length > 0)
            {
                DependentPropertiesChanged?.Invoke(DependentPropertiesIds);
            }
        }
    }
}
