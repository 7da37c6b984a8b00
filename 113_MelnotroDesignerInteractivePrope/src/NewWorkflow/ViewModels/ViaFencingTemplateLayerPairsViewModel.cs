using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.DrillPair;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Edp.Interfaces.DataHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    /// <summary>
    /// The via types (drill layer pairs) a via fencing shielding places its template vias with.
    /// Every drill pair of the board is listed; the ones the shielding holds are selected, and
    /// checking or unchecking a pair writes the whole selected list to every object.
    /// </summary>
    internal class ViaFencingTemplateLayerPairsViewModel : PropertyViewModelBase<IDrillPairsDataObject>
    {
        protected readonly IUpdateStrategy updateStrategy;
        protected readonly IPcbHelperService pcbHelperService;
        protected readonly PcbPropertiesSharedData propertiesSharedData;

        private readonly ObservableCollectionEx<TemplateLayerPairViewModel> observableItems = new ObservableCollectionEx<TemplateLayerPairViewModel>();

        public ViaFencingTemplateLayerPairsViewModel(IReadOnlyList<IDrillPairsDataObject> dataObjects, IPcbHelperService pcbHelperService, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.pcbHelperService = pcbHelperService;
            this.propertiesSharedData = propertiesSharedData;

            updateStrategy = propertiesSharedData.UpdateStrategy;
            SetupItems();
        }

        public override string PropAutomationId => "ViaFencingTemplateLayerPairs";

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
            ReleaseItems();
        }

        public override void Update()
        {
            SetupItems();
            OnPropertyChanged(nameof(SelectedItemsText));
            OnPropertyChanged(nameof(SelectedItemsAreDefined));
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return Items.Select(item => item.Name);
        }

        protected override bool IsReadOnlyOverride()
        {
            return propertiesSharedData.IsLockPrimitiveByReuseBlock;
        }

        public IList<TemplateLayerPairViewModel> Items => observableItems;

        /// <summary>
        /// The selected pairs' names in list order, e.g. "1-2, 3-4".
        /// </summary>
        public string SelectedItemsText => string.Join(", ", Items.Where(item => item.IsSelected).Select(item => item.Name));

        /// <summary>
        /// When the objects hold different pairs the list shows the first object's, and this is
        /// false.
        /// </summary>
        public bool SelectedItemsAreDefined => GetIsPropertyValueDefined(primitive => string.Join(",", GetTemplateLayerPairNames(primitive).Select(name => name.ToUpperInvariant()).OrderBy(name => name, StringComparer.Ordinal)));

        private static IEnumerable<string> GetTemplateLayerPairNames(IDrillPairsDataObject primitive)
        {
            return Enumerable.Range(0, primitive.GetTemplateLayerPairsCount()).Select(index => primitive.GetTemplateLayerPair(index).GetState_Name());
        }

        private void SetupItems()
        {
            ReleaseItems();

            // The same order as the drill pair row: low layer, then high layer, then pair type.
            // A pair is selected when the first object holds a pair of that name (the data
            // object's own comparison ignores case).
            var selectedNames = new HashSet<string>(GetTemplateLayerPairNames(FirstObjectUnchecked), StringComparer.OrdinalIgnoreCase);
            IList<TemplateLayerPairViewModel> collection = pcbHelperService.GetDrillPairs(FirstObjectUnchecked.CurrentBoard).Select(t => new TemplateLayerPairViewModel(t)).OrderBy(x => x.LayerLowNumber).ThenBy(x => x.LayerHighNumber).ThenBy(x => x.LayerPairType).ToList();
            foreach (TemplateLayerPairViewModel item in collection)
            {
                item.IsSelected = selectedNames.Contains(item.Name);
                item.PropertyChanged += OnItemPropertyChanged;
            }

            observableItems.ReplaceAllSuppressChangeEvents(collection);
        }

        private void ReleaseItems()
        {
            foreach (TemplateLayerPairViewModel item in Items)
            {
                item.PropertyChanged -= OnItemPropertyChanged;
                item.ReleaseModel();
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(TemplateLayerPairViewModel.IsSelected))
            {
                return;
            }

            // The objects' list is replaced as a whole, so a multi-object selection ends up with
            // the same pairs on every object.
            var selectedPairs = Items.Where(item => item.IsSelected).Select(item => item.Model).ToList();
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, primitive =>
            {
                primitive.ClearTemplateLayerPairs();
                foreach (var pair in selectedPairs)
                {
                    primitive.AddTemplateLayerPair(pair);
                }
            }, PropertyId, "TemplateLayerPairs", true);

            OnPropertyChanged(nameof(SelectedItemsText));
            OnPropertyChanged(nameof(SelectedItemsAreDefined));
            InvokeNotifyDependentProperties();
        }
    }
}
