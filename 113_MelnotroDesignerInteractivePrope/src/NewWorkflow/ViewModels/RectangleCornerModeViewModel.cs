/*
 * Provides the combo box that switches rectangle-tool objects between plain, fillet and chamfer
 * corner modes. The three choices are static item instances shared by all instances of this view
 * model, and the selection is matched back to one of them from the first object's CornerMode at
 * construction and on each Update. Choosing a different item writes that mode to all held objects
 * through the shared update strategy and then notifies the single dependent,
 * RectangleChamferFilletSizeViewModel, whose label and visibility read CornerMode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.RectangleCornerMode;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RectangleCornerModeViewModel : PropertyViewModelBase<PcbRectangleToolDataObject>, ISimpleComboBoxPropertyViewModel
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;

        /// <summary>
        /// Static, so every view model shares these instances; the reference comparison in the
        /// SelectedItem setter relies on SetupSelectedItem picking from this same list.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic = new()
        {
            new RectangleCornerModeItemViewModel(Resources.Rectangle_Rectangle, TPlaceRectangleCornerMode.eRectangleRot),
            new RectangleCornerModeItemViewModel(Resources.Rectangle_Fillet, TPlaceRectangleCornerMode.eRectangleFillet),
            new RectangleCornerModeItemViewModel(Resources.Rectangle_Chamfer, TPlaceRectangleCornerMode.eRectangleChamfer)
        };

        private readonly IUpdateStrategy updateStrategy;

        private ISimpleComboBoxItemPropertyViewModel? selectedItem;

        /// <summary>
        /// Identifies the chamfer/fillet size row by its type GUID so that
        /// InvokeNotifyDependentProperties can refresh it after a mode change.
        /// </summary>
        private static readonly Guid[] DependentPropertyIds = { typeof(RectangleChamferFilletSizeViewModel).GUID};

        public RectangleCornerModeViewModel(IReadOnlyList<PcbRectangleToolDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;

            SetupSelectedItem();
        }

        public override string PropAutomationId => "CornerMode";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => DependentPropertyIds;

        public override void Update()
        {
            // The selection is re-synced from the data before the notification, so the view reads
            // the matching item.
            SetupSelectedItem();
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string?> GetSearchableStrings()
        {
            return SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public string Name => Resources.Rectangle_CornerMode;

        public System.Collections.Generic.IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;

        public ISimpleComboBoxItemPropertyViewModel? SelectedItem
        {
            get => selectedItem;

            set
            {
                // A null from the view or re-selecting the current instance returns without
                // writing, so rebinding does not issue a redundant update.
                if (value is null || value == selectedItem)
                {
                    return;
                }

                selectedItem = value;
                // The cast holds because every entry in ItemsStatic is a
                // RectangleCornerModeItemViewModel.
                var newValue = ((RectangleCornerModeItemViewModel)selectedItem).CornerMode;
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.CornerMode = newValue, PropertyId, nameof(PcbRectangleToolDataObject.CornerMode));

                OnPropertyChanged(nameof(SelectedItem));
                OnPropertyChanged(nameof(SelectedItemIsDefined));

                InvokeNotifyDependentProperties();
            }
        }

        public bool SelectedItemIsDefined => GetIsPropertyValueDefined(p => p.CornerMode);

        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

        private void SetupSelectedItem()
        {
            if (!SelectedItemIsDefined)
            {
                // When the mode is reported as not defined, the combo box shows no selection
                // rather than the first object's mode.
                selectedItem = null;
                return;
            }

            // First throws InvalidOperationException if the first object's mode is none of the
            // three listed values.
            selectedItem = Items.Cast<RectangleCornerModeItemViewModel>().First(i => i.CornerMode == FirstObjectUnchecked.CornerMode);
        }
    }
}
