/*
 * Presents the route tool path layer of a single PCB document as a selectable list of layers. The
 * constructor and Update both rebuild Layers from the document and then pick the entry whose layer
 * ID matches the document's current route tool path layer. That order matters because the lookup
 * searches Layers. Choosing a layer through SelectedLayer passes its model to the shared update
 * strategy for the document and then notifies dependent properties.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Layer;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RouteToolPathLayerViewModel : PropertyViewModelBase<PcbBaseDocumentDataObject>, ILayerViewModel
    {
        #region fields

        private readonly IUpdateStrategy updateStrategy;

        private LayerItemViewModel selectedLayer;

        #endregion fields

        #region ctor

        public RouteToolPathLayerViewModel(IReadOnlyList<PcbBaseDocumentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            // Exactly one document is accepted, so an empty list throws here just as a
            // multi-selection does.
            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("documents cannot be multi-selected");
            }

            updateStrategy = propertiesSharedData.UpdateStrategy;
            SetupLayers();
            SetupSelectedLayer();
        }

        #endregion ctor

        #region public methods

        public override void Update()
        {
            SetupLayers();
            SetupSelectedLayer();
            // An empty property name signals that every property changed, so bindings re-read
            // SelectedLayer and the rest after the rebuild.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;

            if (SelectedLayer is not null)
            {
                yield return SelectedLayer.Name;
            }
        }

        #endregion public methods

        #region IPropertyViewModel

        public override string PropAutomationId
        {
            get { return "RouteToolPathLayer"; }
        }

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds
        {
            get { return Array.Empty<Guid>(); }
        }

        #endregion IPropertyViewModel

        #region properties

        public string Name => Resources.RouteToolPath;

        public bool LayerIsDefined => true;

        public LayerItemViewModel SelectedLayer
        {
            get
            {
                return selectedLayer;
            }

            set
            {
                // A null selection is ignored, so clearing the control leaves the document's layer
                // unchanged.
                if (value == null)
                {
                    return;
                }

                selectedLayer = value;
                // The lambda reads the field that was just assigned, so the update carries the
                // newly chosen layer's model.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.RouteToolPathLayer = selectedLayer.Model, PropertyId, nameof(PcbBaseDocumentDataObject.RouteToolPathLayer), true);

                OnPropertyChanged(nameof(SelectedLayer));
                InvokeNotifyDependentProperties();
            }
        }

        public ObservableCollectionEx<LayerItemViewModel> Layers { get; } = new();

        public string MissingValueString => Resources.LayerNotDefined;

        #endregion properties

        #region private methods

        private void SetupLayers()
        {
            // Each layer is wrapped with the name from GetState_LayerOriginalDispalayName, which
            // is read through the IPCB_LayerObject_V7 cast.
            Layers.ReplaceAllSuppressChangeEvents(FirstObjectUnchecked.EnumerateRouteToolPathLayers().Select(l => new LayerItemViewModel(l, ((IPCB_LayerObject_V7)l).GetState_LayerOriginalDispalayName())));
        }

        private void SetupSelectedLayer()
        {
            // Sets the field rather than the property, so no update is written back. If no layer
            // ID matches, the selection becomes null.
            selectedLayer = Layers.FirstOrDefault(l => l.Model.ID == FirstObjectUnchecked.RouteToolPathLayer.ID);
        }

        #endregion private methods
    }
}
