/*
 * Presents a layer picker for one or more layer-located PCB objects. The constructor and Update
 * first build the list of offered layers, then select the item matching the first object's layer.
 * For selections that mix object types, only layers offered by every type remain. Choosing a layer
 * writes it to all objects through the shared update strategy, deferred on the dispatcher, then
 * notifies the dependent property views and, while placing, also sets the editor's active layer.
 * The view is hidden when no layers are offered, during custom mask editing, for board regions and
 * for mixed selections with components.
 */
using Melnotro.Common;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Layer;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using RT_PCB;
using System.Windows;
using Basic;
using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class LayerViewModel : PropertyViewModelBase<ILayerLocatedDataObject>, ILayerViewModel
{
    /// <summary>
    /// Returned through DependentPropertiesIds; the SelectedLayer setter calls
    /// InvokeNotifyDependentProperties after each layer write.
    /// </summary>
    private static readonly Guid[] DependentPropertyIds = [
        typeof(PadViaStackViewModel).GUID,
        typeof(PadViaVisualizerViewModel).GUID,
        typeof(PadFeaturesViewModel).GUID,
        typeof(PasteMaskViewModel).GUID,
        typeof(SolderMaskViewModel).GUID,
        typeof(RoutingPreviewViewModel).GUID,
        typeof(MultiRoutingPreviewViewModel).GUID
    ];

    public ObservableCollectionEx<LayerItemViewModel> Layers { get; } = new();
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;

    public LayerViewModel(
        IReadOnlyList<ILayerLocatedDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        this.updateStrategy = propertiesSharedData.UpdateStrategy;
        // Order matters: SetupSelectedLayer searches Layers, so Layers must be filled first;
        // Update keeps the same order.
        SetupLayers();
        SetupSelectedLayer();
    }

    protected override bool IsVisibleOverride()
    {
        // Hidden when no layer can be offered or when the first object has a custom mask in edit
        // mode.
        if (Layers.Any() == false || GetFromFirstObjectChecked(f => f.IsCustomMaskInEditMode()))
        {
            return false;
        }

        if (PcbHelper.IsAnyRegionOfKind(DataObjectsChecked.OfType<IDataObject>(), TRegionKind.eRegionKind_Board))
        {
            return false;
        }

        return !PcbHelper.IsMixedSelectionWithComponents(DataObjectsChecked.OfType<PcbPrimitiveDataObject>());
    }

    public override string PropAutomationId => "Layer";

    /// <summary>
    /// Routing process objects get the "current layer" wording instead of the plain layer label.
    /// </summary>
    public virtual string Name =>
        FirstObjectUnchecked is PcbLineRoutingInteractiveProcessDataObject
            ? Resources.CurrentLayer
            : Resources.Layer;

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public bool LayerIsDefined => GetIsPropertyValueDefined(o => o.Layer.ID);

    public LayerItemViewModel? SelectedLayer
    {
        get => _selectedLayer;
        set
        {
            // A null assignment is ignored, so clearing the selection from the view leaves both
            // the selection and the objects unchanged.
            if (value is not null)
            {
                _selectedLayer = value;
                OnPropertyChanged(nameof(SelectedLayer));
                OnPropertyChanged(nameof(LayerIsDefined));

                // IsPlacing is captured at selection time, not when the deferred work runs.
                var isPlacing = propertiesSharedData.IsPlacing;
                // The write runs later at background priority and reads _selectedLayer only when
                // it runs, so if two selections arrive before it runs, both queued updates apply
                // the latest layer.
                Application.Current.Dispatcher.InvokeAsync(
                    () =>
                    {
                        updateStrategy.ExecuteUpdate(
                            DataObjectsUnchecked,
                            p => p.Layer = _selectedLayer!.Model,
                            PropertyId, AnalyticsString, true);

                        InvokeNotifyDependentProperties();

                        // Since the Placement tab does not track changes to dataobjects until placement is completed, its state will not
                        //      correctly reflect the current PCB editor layer when layers are selected from the Properties Panel.  Therefore, whenever
                        //      the layers are changed via the Placement tab, set the active layer in the PCB.
                        if (isPlacing && DataObjectsValid)
                        {
                            FirstObjectUnchecked.ActiveLayer = _selectedLayer!.Model;
                        }
                    },
                    System.Windows.Threading.DispatcherPriority.Background
                );
            }
        }
    }

    public string MissingValueString => "*";

    public override Guid[] DependentPropertiesIds => DependentPropertyIds;

    public override void Update()
    {
        SetupLayers();
        SetupSelectedLayer();
        // An empty property name raises change notification for every property, so all bindings
        // refresh.
        OnPropertyChanged(string.Empty);
    }

    protected override bool IsReadOnlyOverride()
    {
        // Primitives locked by their component are always readonly
        if (propertiesSharedData.IsLockPrimitiveByComponent)
            return true;
        
        // Split plane layer is always fixed.
        return DataObjectsChecked.Any(dataObject => dataObject is PcbSplitPlaneDataObject);
    }

    private void SetupLayers()
    {
        var availableLayers = GetAvailableLayers();
        Layers.ReplaceAllSuppressChangeEvents(
            availableLayers.Select(l => new LayerItemViewModel(l, FirstObjectUnchecked.GetLayerDisplayName(l))));
    }

    private IEnumerable<IPCB_LayerObject> GetAvailableLayers()
    {
        if (IsMultiselect)
        {
            var availableTypes = new HashSet<Type>(DataObjectsUnchecked.Select(o => o.GetType()));
            // With a single type, the first object's list stands for the whole selection.
            if (availableTypes.Count > 1)
            {
                var layerLists = new List<List<IPCB_LayerObject>>();
                foreach (var o in DataObjectsUnchecked)
                {
                    var t = o.GetType();
                    // Remove succeeds only the first time a type is seen, so each type contributes
                    // one list, taken from its first object; for pad, pad, via that gives two
                    // lists: the first pad's and the via's.
                    if (availableTypes.Remove(t))
                    {
                        layerLists.Add(o.GetAvailableLayers().ToList());
                    }
                }

                // There are at least two lists here because there were at least two types;
                // Intersect keeps the first list's order and drops duplicates.
                IEnumerable<IPCB_LayerObject> layers = layerLists[0];
                for (int i = 1; i < layerLists.Count; i++)
                {
                    layers = layers.Intersect(layerLists[i]);
                }

                return layers;
            }
        }

        return FirstObjectUnchecked.GetAvailableLayers();
    }

    private void SetupSelectedLayer()
    {
        // When the selected objects disagree on layer, no item is selected.
        if (!LayerIsDefined)
        {
            _selectedLayer = null;
            return;
        }

        // Matched by layer ID; this stays null if the first object's layer is not among the
        // offered layers.
        _selectedLayer = Layers.FirstOrDefault(l => l.Model.ID == FirstObjectUnchecked.Layer.ID);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
        if (SelectedLayer != null)
        {
            yield return SelectedLayer.Name;
        }
    }

    protected virtual string AnalyticsString => "Layer";
    /// <summary>
    /// The shortcut hint appears only when every object is a routing process object.
    /// </summary>
    public string Shortcut => DataObjectsChecked.All(dObject => dObject is BasePcbRoutingInteractiveProcessDataObject)
        ? Resources.Shortcut_Layers
        : string.Empty;

    private LayerItemViewModel? _selectedLayer;
}
