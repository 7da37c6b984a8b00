/*
 * Shows and edits the alignment of the selected text tables as a two-choice combo box. Selection
 * is derived from the first data object whenever the values are defined, and is rebuilt on Update.
 * Choosing an item writes the alignment to every data object through the shared update strategy,
 * then raises change notifications and notifies dependent properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TableAlignmentViewModel : PropertyViewModelBase<IPcbTextTableDataObject>, ISimpleComboBoxPropertyViewModel
    {
        /// <summary>
        /// One shared list for all instances: FarOut is shown with the Top label and CloseIn with
        /// the Bottom label. Any other alignment value has no matching item.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic = new List<ISimpleComboBoxItemPropertyViewModel>
        {
            new TableAlignmentItemViewModel(RT_PCB.TSmartUnionAlignmentType.eSmartUnionAlignmentType_FarOut, Resources.Top),
            new TableAlignmentItemViewModel(RT_PCB.TSmartUnionAlignmentType.eSmartUnionAlignmentType_CloseIn, Resources.Bottom)
        };

        private readonly IUpdateStrategy updateStrategy;
        /// <summary>
        /// Returned by DependentPropertiesIds for the InvokeNotifyDependentProperties call made
        /// after each write.
        /// </summary>
        private static readonly Guid[] DependentPropertyIds = { typeof(LocationViewModel).GUID };
        private ISimpleComboBoxItemPropertyViewModel selectedItem;

        public TableAlignmentViewModel(IReadOnlyList<IPcbTextTableDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // Sets the backing field directly rather than going through the setter, so building
            // the view model writes nothing to the data objects.
            SetupSelectedItem();
        }

        public override void Update()
        {
            // The selection is recomputed first, then an empty name raises change for every bound
            // property, so the view rereads all values from the data objects.
            SetupSelectedItem();
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;

        public ISimpleComboBoxItemPropertyViewModel SelectedItem
        {
            get => selectedItem;
            set
            {
                // A null value is ignored, so clearing the combo box writes nothing. Reselecting
                // the current item skips a redundant update.
                if (value == null || ReferenceEquals(value, selectedItem))
                {
                    return;
                }

                selectedItem = value;
                // The lambda reads the selectedItem field when it runs, which is already set to
                // the new value. The cast holds because Items contains only
                // TableAlignmentItemViewModel.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, data => data.Alignment = ((TableAlignmentItemViewModel)selectedItem).Alignment, PropertyId, "Alignment");
                OnPropertyChanged(nameof(SelectedItem));
                OnPropertyChanged(nameof(SelectedItemIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public string Name => Resources.Alignment;

        public bool SelectedItemIsDefined => GetIsPropertyValueDefined(data => data.Alignment);

        public override string PropAutomationId => "Alignment";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => DependentPropertyIds;

        private void SetupSelectedItem()
        {
            // When SelectedItemIsDefined is false, no item is shown as selected.
            if (!SelectedItemIsDefined)
            {
                selectedItem = null;
                return;
            }

            // Only the first object's alignment is matched. An alignment outside the two listed
            // values yields null.
            selectedItem = Items.Cast<TableAlignmentItemViewModel>().FirstOrDefault(item => item.Alignment == FirstObjectUnchecked.Alignment);
        }
    }
}
