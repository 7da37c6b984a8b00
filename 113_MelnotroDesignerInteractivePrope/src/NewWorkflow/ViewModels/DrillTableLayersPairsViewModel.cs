/*
 * Offers a combo box choosing what a drill table covers: two built-in styles, layer stack and
 * fabrication, followed by one entry per drill layer pair of the first selected table. Items are
 * rebuilt and the selection recomputed on construction and on each Update, in that order, because
 * SetupSelectedItem searches the freshly built Items. Picking an entry calls SetDrillLayerPairs
 * with that entry's style and layer index on every selected table, through the shared update
 * strategy.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.DrillTableLayersPairs;
using System;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Array = System.Array;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DrillTableLayersPairsViewModel : PropertyViewModelBase<PcbDrillTableDataObject>, ISimpleComboBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly ObservableCollectionEx<ISimpleComboBoxItemPropertyViewModel> observableItems = new ObservableCollectionEx<ISimpleComboBoxItemPropertyViewModel>();
        /// <summary>
        /// Backing field. It is null when the style or pair index is not defined across the
        /// selection, or when no item matches.
        /// </summary>
        private ISimpleComboBoxItemPropertyViewModel selectedItem;

        public DrillTableLayersPairsViewModel(IReadOnlyList<PcbDrillTableDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            SetupItems();
            SetupSelectedItem();
        }
        
        public override void Update()
        {
            SetupItems();
            SetupSelectedItem();
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public override string PropAutomationId => "LayersPairs";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.DrillTable_LayersPairs;

        public IList<ISimpleComboBoxItemPropertyViewModel> Items => observableItems;

        public ISimpleComboBoxItemPropertyViewModel SelectedItem
        {
            get => selectedItem;
            set
            {
                // Ignores null and reselecting the current entry, so no redundant update is
                // issued.
                if (value == null || value == selectedItem)
                {
                    return;
                }

                selectedItem = value;
                // SetupItems adds only this type, so the cast holds for any entry taken from
                // Items.
                var selectedDrillTableItem = (DrillTableLayersPairsItemViewModel)selectedItem;
                // Style and index come from the chosen entry; for a layer pair entry, the index is
                // the pair's position k from SetupItems.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, drillTable => drillTable.InvokeDomainMethod(() => drillTable.SetDrillLayerPairs(selectedDrillTableItem.DrillTableStyle, selectedDrillTableItem.LayerIndex)), PropertyId, nameof(PcbDrillTableDataObject.DrillLayerPairs));
                OnPropertyChanged(nameof(SelectedItem));
                OnPropertyChanged(nameof(SelectedItemIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool SelectedItemIsDefined
        {
            get
            {
                // Both the current style and the current pair index must be defined for the
                // selection to count as defined.
                if (!GetIsPropertyValueDefined(drillTable => drillTable.GetCurrentDrillTableStyle()))
                {
                    return false;
                }

                return GetIsPropertyValueDefined(drillTable => drillTable.GetCurrentLayerPairIndex());
            }
        }

        private void SetupItems()
        {
            using (observableItems.DeclareSuppressChangeEventsBlock())
            {
                observableItems.Clear();

                //First insert the built in drill styles
                int i = 0;
                // The pair count and the descriptions come only from the first selected object.
                int layerPairCount = FirstObjectUnchecked.GetDrillLayersPairsCount();

                // The built-in entries take positions 0 and 1, so layer pairs start at position 2.
                // Example: with two pairs, the list is layer stack, fabrication, pair 0, pair 1.
                observableItems.Add(new DrillTableLayersPairsItemViewModel(i++, RT_PCB.TDrillTableStyle.eLayerStackDrillTable));
                observableItems.Add(new DrillTableLayersPairsItemViewModel(i++, RT_PCB.TDrillTableStyle.eFabricationDrillTable));

                for (int k = 0; k < layerPairCount; k++)
                {
                    string layerPairDescription = FirstObjectUnchecked.GetDrillLayerPairDescription(k);
                    observableItems.Add(new DrillTableLayersPairsItemViewModel(i++, layerPairDescription, k));
                }
            }
        }

        private void SetupSelectedItem()
        {
            if (!SelectedItemIsDefined)
            {
                selectedItem = null;
                return;
            }

            var style = FirstObjectUnchecked.GetCurrentDrillTableStyle();
            var index = FirstObjectUnchecked.GetCurrentLayerPairIndex();

            // A layer pair style with pair index -1 has no entry of its own, so it falls back to
            // the fabrication entry.
            if (style == RT_PCB.TDrillTableStyle.eLayerPairDrillTable && index == -1)
            {
                style = RT_PCB.TDrillTableStyle.eFabricationDrillTable;
            }

            // Built-in styles are matched with LayerIndex -1, and the layer pair style with the
            // current index. Example: layer pair style with index 1 picks the fourth entry in the
            // list above. When nothing matches, the selection becomes null.
            selectedItem = Items.Cast<DrillTableLayersPairsItemViewModel>().FirstOrDefault(item => item.DrillTableStyle == style && item.LayerIndex == ((style == RT_PCB.TDrillTableStyle.eLayerPairDrillTable) ? index : -1));
        }
    }
}
