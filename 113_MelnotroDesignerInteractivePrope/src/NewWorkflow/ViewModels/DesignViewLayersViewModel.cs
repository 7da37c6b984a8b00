/*
 * Shows the layers of one selected layers data object as a sorted, searchable list of per-layer
 * view models, and writes visibility changes back to that object. The constructor builds the list
 * and a WPF collection view whose filter follows the search text, and Update rebuilds the list
 * when the data object changes. A toggle on one layer, or on the all-layers checkbox, becomes a
 * single SetVisibleLayers call routed through the shared update strategy, after which
 * AllLayersVisible is raised again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.DesignViewLayers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Basic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    [ForSingleSelectionOnly]
    internal class DesignViewLayersViewModel : PropertyViewModelBase<ILayersDataObject>, IStorageSettingsSource
    {
        public ICollectionView LayersView { get; }
        /// <summary>
        /// With no layers, All returns true, so an empty list shows the checkbox as checked.
        /// </summary>
        public bool AllLayersVisible
        {
            // True only when every layer is visible, so a partly visible set shows as
            // unchecked, and checking it shows every layer.
            get => layers.All(l => l.IsVisible);
            set
            {
                SetVisibilityForAllLayers(value);
                OnPropertyChanged(nameof(AllLayersVisible));
            }
        }

        private readonly IUpdateStrategy updateStarStrategy;
        private readonly ISettingsService settingsService;
        private readonly string dataObjectTypeName;
        private readonly ObservableCollectionEx<DesignViewLayerViewModel> layers = new ObservableCollectionEx<DesignViewLayerViewModel>();

        /// <summary>
        /// Throws ArgumentException for any selection other than exactly one object, and the layer
        /// list and view are built only after that check passes.
        /// </summary>
        public DesignViewLayersViewModel(IReadOnlyList<ILayersDataObject> dataObjects, ISettingsService settingsService, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            updateStarStrategy = propertiesSharedData.UpdateStrategy;
            this.settingsService = settingsService;
            dataObjectTypeName = FirstObjectUnchecked?.GetType().Name;

            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("DesignViewLayersViewModel is for single selection only");
            }

            // The default view wraps the layers collection itself, and SetupLayers refills that
            // same instance, so this view and its filter stay attached across updates.
            LayersView = System.Windows.Data.CollectionViewSource.GetDefaultView(layers);
            LayersView.Filter = FilterLayers;

            SetupLayers();
        }

        /// <summary>
        /// Hands the settings service and the first object's type name to settings storage helpers
        /// through IStorageSettingsSource.
        /// </summary>
        public void GetStorageSettings(out ISettingsService settingsServiceOut, out string dataObjectTypeNameOut)
        {
            settingsServiceOut = settingsService;
            dataObjectTypeNameOut = dataObjectTypeName;
        }

        /// <summary>
        /// Matches a substring of the name or the category description, ignoring case; for example,
        /// the search text "top" keeps a layer named "Top Overlay". A null or empty search keeps
        /// every layer.
        /// </summary>
        private bool FilterLayers(object obj)
        {
            var layer = (DesignViewLayerViewModel)obj;
            if (string.IsNullOrEmpty(SearchText))
            {
                return true;
            }

            return layer.Name.ToLowerInvariant().Contains(SearchText.ToLowerInvariant()) || layer.CategoryDescription.ToLowerInvariant().Contains(SearchText.ToLowerInvariant());
        }

        /// <summary>
        /// Rebuilds the layer list first, then raises a change with an empty property name so
        /// bindings re-read every property, including AllLayersVisible.
        /// </summary>
        public override void Update()
        {
            SetupLayers();
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            foreach (var layer in layers)
            {
                yield return layer.Name;
                yield return layer.CategoryDescription;
            }
        }

        public override string PropAutomationId => "DesignViewLayers";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        protected override void OnSearchTextChanged()
        {
            LayersView.Refresh();
        }

        /// <summary>
        /// Builds one view model per layer, ordered by category and then by layer ID. Because the
        /// whole collection is replaced, each new view model is subscribed to its UI visibility
        /// event here.
        /// </summary>
        private void SetupLayers()
        {
            layers.ReplaceAllSuppressChangeEvents(FirstObjectUnchecked.EnumerateLayers().Select(l => new DesignViewLayerViewModel(l)).OrderBy(l => l.Category).ThenBy(l => l.Layer.ID));
            foreach (var l in layers)
            {
                l.VisibilityChangedByUi += LayerVisibilityChangedByUi;
            }
        }

        /// <summary>
        /// Recomputes the full visible set from every layer view model rather than applying only
        /// the one that changed, and writes it to the data object. AllLayersVisible is then raised,
        /// because one toggle can flip it.
        /// </summary>
        private void LayerVisibilityChangedByUi(object sender, EventArgs e)
        {
            updateStarStrategy.ExecuteUpdate(DataObjectsUnchecked, layersObject => { FirstObjectUnchecked.SetVisibleLayers(layers.Where(layer => layer.IsVisible).Select(layer => layer.Layer)); }, PropertyId, string.Empty, true);
            OnPropertyChanged(nameof(AllLayersVisible));
        }

        /// <summary>
        /// Writes the data object first, passing every layer when showing and null when hiding. It
        /// then sets each layer view model's UI state to match.
        /// </summary>
        private void SetVisibilityForAllLayers(bool isVisible)
        {
            updateStarStrategy.ExecuteUpdate(DataObjectsUnchecked, layersObject => { FirstObjectUnchecked.SetVisibleLayers(isVisible ? layers.Select(layer => layer.Layer) : null); }, PropertyId, string.Empty, true);
            foreach (var layer in layers)
            {
                layer.SetVisibleInUi(isVisible);
            }
        }
    }
}
