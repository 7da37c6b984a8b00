/*
 * Builds the panel's property rows for the current selection. SetUp releases and drops the old
 * rows, gives the selection to shared data that knows about selections, and asks DataStorage for
 * new rows. It hooks each row's DependentPropertiesChanged so that the rows it names are updated.
 * The shared data is made once per instance, so it lives across selections. The isSettingUp flag
 * lets callers hold back a reset until setup is finished.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// The properties the panel shows for the current selection of one document kind.
    /// </summary>
    public class PropertiesCollectionViewModel : INotifyPropertyChanged
    {
        private readonly DataStorage dataStorage;
        private readonly IPropertiesSharedData sharedData;
        private readonly string documentKind;
        private Guid defaultFocusedPropertyId;
        private bool isSettingUp;

        public PropertiesCollectionViewModel(string documentKind, DataStorage dataStorage)
        {
            this.dataStorage = dataStorage;
            this.documentKind = documentKind;
            // Made once and reused by every SetUp. An unknown document kind gives null, and null
            // is then passed to CreateProperties.
            sharedData = dataStorage.GetDocumentKindData(documentKind)?.CreateSharedData();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<IPropertyViewModelBase> Properties { get; } = new ObservableCollection<IPropertyViewModelBase>();

        /// <summary>
        /// The selected object kinds, as analytics reports them.
        /// </summary>
        public string CurrentScope { get; private set; } = string.Empty;

        public bool IsPlacing { get; private set; }

        /// <summary>
        /// False while a selection is being set up, so a new one waits until it is done.
        /// </summary>
        public bool AllowImmediateDataContextReset => !isSettingUp;

        public Guid DefaultFocusedPropertyId
        {
            get => defaultFocusedPropertyId;
            private set
            {
                defaultFocusedPropertyId = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DefaultFocusedPropertyId)));
            }
        }

        public void SetUp(IDataObject[] dataObjects, bool isPlacing)
        {
            isSettingUp = true;
            try
            {
                // Must come before Clear; once Properties is cleared, the old rows can no longer
                // be unhooked or released.
                ReleaseDataObjects();
                Properties.Clear();
                (sharedData as ISelectionAwarePropertiesSharedData)?.SetSelection(dataObjects);
                foreach (var property in dataStorage.CreateProperties(dataObjects, sharedData, documentKind))
                {
                    property.DependentPropertiesChanged += UpdateDependentProperties;
                    Properties.Add(property);
                }

                IsPlacing = isPlacing;
                // For example, two line objects and one arc give
                // "SdLineDataObject,SdArcDataObject": names in first-seen order with duplicates
                // removed.
                CurrentScope = string.Join(",", dataObjects.Select(o => o.GetType().Name).Distinct());
                // An empty name means all properties changed, so IsPlacing and CurrentScope
                // bindings refresh together.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
            }
            finally
            {
                // Resets the flag even if building the rows throws, so resets are not held back
                // for good.
                isSettingUp = false;
            }
        }

        /// <summary>
        /// Focuses the property whose automation id is the given tab name; false when none has it.
        /// </summary>
        public bool TrySetCustomPropertyTab(string customPropertyTabName)
        {
            // The first matching row wins; later rows with the same automation id are ignored.
            var property = Properties.FirstOrDefault(p => p.PropAutomationId == customPropertyTabName);
            if (property == null)
                return false;

            // The setter raises a change notification so the view can move focus.
            DefaultFocusedPropertyId = property.PropertyId;
            return true;
        }

        public void Update()
        {
            foreach (var property in Properties)
                property.Update();
        }

        public void Clear()
        {
            // This only empties the list. Rows are not released or unhooked here, and only
            // DefaultFocusedPropertyId raises a change.
            Properties.Clear();
            CurrentScope = string.Empty;
            DefaultFocusedPropertyId = Guid.Empty;
        }

        public void ReleaseDataObjects()
        {
            foreach (var property in Properties)
            {
                property.DependentPropertiesChanged -= UpdateDependentProperties;
                property.ScheduleReleaseDataObjects();
                property.ReleaseDataObjects();
            }
        }

        /// <summary>
        /// For example, a row reporting ids A and B updates rows A and B. Ids that no current row
        /// has are ignored.
        /// </summary>
        private void UpdateDependentProperties(Guid[] propertyIds)
        {
            foreach (var property in Properties.Where(p => propertyIds.Contains(p.PropertyId)))
                property.Update();
        }
    }
}
