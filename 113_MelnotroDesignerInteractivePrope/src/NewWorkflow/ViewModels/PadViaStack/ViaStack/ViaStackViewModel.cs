/*
 * Builds and maintains the per-layer view models of a via stack editor from the mode selected on
 * the owning PadViaStackViewModel. The constructor and Update both rebuild Layers from Mode.
 * Simple mode yields one top-layer entry. Top-middle-bottom mode yields three fixed layers.
 * Full-stack mode yields one entry per signal layer of the first data object. After each rebuild
 * the expanded layer is restored from ExpandedViaStackLayerId in the shared data.
 * OnLayerExpandedChanged keeps at most one layer expanded and writes its id back to that field, so
 * the expansion survives rebuilds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Edp.Classes;
using Basic;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.ViaStack;

internal class ViaStackViewModel : ViewModelBase<IViaStackDataObject>, IPadViaStackContentViewModel
{
    public ObservableCollectionEx<ViaLayerViewModel> Layers { get; } = new();

    private readonly LengthValueConverter lengthFormatter;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;
    /// <summary>
    /// Guards OnLayerExpandedChanged against reentrant calls made while it is running.
    /// </summary>
    private bool onLayerExpandedChangedIsProcessing;
    /// <summary>
    /// The one layer currently expanded, or null; OnLayerExpandedChanged keeps it in step with
    /// propertiesSharedData.ExpandedViaStackLayerId.
    /// </summary>
    private ViaLayerViewModel? expandedLayer;

    public ViaStackViewModel(IReadOnlyList<IViaStackDataObject> dataObjects, PadViaStackViewModel owner, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        Owner = owner;
        this.lengthFormatter = lengthFormatter;
        this.propertiesSharedData = propertiesSharedData;
        updateStrategy = propertiesSharedData.UpdateStrategy;
        // With no selected mode, Layers stays empty.
        if (Mode is not null)
        {
            SetUpLayers();
            RestoreExpandedLayer();
        }
    }

    public ModeViewModel? Mode => Owner.SelectedMode;
    public bool IsSimpleMode => Owner.SelectedMode is { Model: TPadMode.ePadMode_Simple };

    /// <summary>
    /// Simple mode builds exactly one layer view model, so First returns that entry.
    /// </summary>
    public ViaLayerViewModel? SimpleLayerViewModel => IsSimpleMode ? Layers?.First() : null;

    public PadViaStackViewModel Owner { get; }
    public void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
        foreach (var layerViewModel in Layers)
        {
            layerViewModel.ReleaseDataObjects();
        }
    }

    public void Update()
    {
        // Skips the rebuild while this property is being written or the first object is editing
        // thermal relief data, so the existing layer view models stay in place.
        if (updateStrategy.IsUpdatingProperty((Owner.PropertyId))
            || FirstObjectUnchecked.IsEditingThremalReliefData)
        {
            return;
        }

        // The old layer view models release their data objects before SetUpLayers replaces them.
        foreach (var layerViewModel in Layers)
        {
            layerViewModel.ReleaseDataObjects();
        }
        if (Mode is not null)
        {
            SetUpLayers();
            RestoreExpandedLayer();
        }
        else
        {
            Layers.Clear();
            expandedLayer = null;
        }

        // An empty property name signals that every property changed, which also refreshes Mode,
        // IsSimpleMode and SimpleLayerViewModel.
        OnPropertyChanged(string.Empty);
    }

    public IEnumerable<string> GetSearchableStrings()
    {
        yield return Properties.Resources.ViaLayerEditor_Layer;
        yield return Properties.Resources.ViaLayerEditor_Diameter;
        yield return Properties.Resources.ViaLayerEditor_Relief;
        foreach (var layerViewModel in Layers)
        {
            foreach (var c in layerViewModel.GetSearchableStrings())
            {
                yield return c;
            }
        }
    }

    public void OnLayerExpandedChanged(ViaLayerViewModel viaLayerViewModel)
    {
        if (onLayerExpandedChangedIsProcessing)
        {
            return;
        }

        onLayerExpandedChangedIsProcessing = true;

        try
        {
            // Collapses the previously expanded layer and resets the shared id, so at most one
            // layer stays expanded. For example, expanding layer 2 while layer 0 is open collapses
            // layer 0 and stores layer 2's id. Collapsing the expanded layer itself leaves the id
            // at default.
            if (expandedLayer is not null)
            {
                expandedLayer.IsExpanded = false;
                expandedLayer = null;

                propertiesSharedData.ExpandedViaStackLayerId = default;
            }

            if (viaLayerViewModel.IsExpanded)
            {
                expandedLayer = viaLayerViewModel;
                propertiesSharedData.ExpandedViaStackLayerId = viaLayerViewModel.LayerId;
            }
        }
        finally
        {
            onLayerExpandedChangedIsProcessing = false;
        }
    }

    private void RestoreExpandedLayer()
    {
        // Only the first layer whose LayerId matches the stored id is expanded. If none matches,
        // every layer stays collapsed.
        expandedLayer = null;
        foreach (var viaLayerViewModel in Layers)
        {
            if (propertiesSharedData.ExpandedViaStackLayerId == viaLayerViewModel.LayerId)
            {
                viaLayerViewModel.IsExpanded = true;
                return;
            }
        }
    }

    private void SetUpLayers()
    {
        // Any other mode value leaves Layers as it was.
        switch (Mode?.Model)
        {
            case TPadMode.ePadMode_Simple:
                SetupLayersSimpleMode();
                break;
            case TPadMode.ePadMode_TopMiddleBottom:
                SetupLayersTopMiddleBottom();
                break;
            case TPadMode.ePadMode_FullStackSelectable:
                SetupLayersFullStack();
                break;
        }
    }

    private void SetupLayersFullStack()
    {
        var layerStates = new List<LayerState>();

        // Adds one entry per signal layer of the first data object, hidden layers included. Each
        // entry is named by the layer's state name and colored from its PCB layer color.
        FirstObjectUnchecked.IterateSignalLayersIncludeHidden((l) =>
        {
            var layer = new global::PCB.V7_Layer(l.V7_LayerID());
            layerStates.Add(new LayerState(DataObjectsUnchecked, layer.Data, l.GetState_LayerName(),
                new SolidColorBrush(Melnotro.Designer.InteractiveProperties.Common.ColorUtils.PcbColorToColor(layer.Data.LayerColor()))));
        });

        UpdateLayers(layerStates.ToArray());
    }

    private void SetupLayersTopMiddleBottom()
    {
        var top = new global::PCB.V7_Layer(TV6_Layer.eTopLayer);
        var topLayerState = new LayerState(DataObjectsUnchecked, top.Data, top.ToString(), new SolidColorBrush(Melnotro.Designer.InteractiveProperties.Common.ColorUtils.PcbColorToColor(top.Data.LayerColor())));
        var mid = new global::PCB.V7_Layer(TV6_Layer.eMidLayer1);
        var midLayerState = new LayerState(DataObjectsUnchecked, mid.Data, mid.ToString(), new SolidColorBrush(Melnotro.Designer.InteractiveProperties.Common.ColorUtils.PcbColorToColor(mid.Data.LayerColor())));
        var bottom = new global::PCB.V7_Layer(TV6_Layer.eBottomLayer);
        var bottomLayerState = new LayerState(DataObjectsUnchecked, bottom.Data, bottom.ToString(), new SolidColorBrush(Melnotro.Designer.InteractiveProperties.Common.ColorUtils.PcbColorToColor(bottom.Data.LayerColor())));
        UpdateLayers(new LayerState[] { topLayerState, midLayerState, bottomLayerState });
    }

    private void SetupLayersSimpleMode()
    {
        var layer = new global::PCB.V7_Layer(TV6_Layer.eTopLayer);
        // Adds a single entry on the top layer, labelled with the generic signal-layer string and
        // given a default brush.
        UpdateLayers(new LayerState(DataObjectsUnchecked, layer.Data, Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties.Resources.BoardParameters_SignalLayer, new SolidColorBrush()));
    }

    private void UpdateLayers(params LayerState[] layersState)
    {
        var layerNum = 0;
        // layerNum increments as Select enumerates, so layers get indices in array order, e.g. top
        // 0, middle 1, bottom 2 in top-middle-bottom mode. The replacement suppresses per-item
        // change events.
        Layers.ReplaceAllSuppressChangeEvents(layersState.Select((s) => new ViaLayerViewModel(s.DataObjects, s.Layer, s.Name, s.Color, propertiesSharedData, lengthFormatter, Owner, this, layerNum++)));
    }

    /// <summary>
    /// Carries the inputs for one ViaLayerViewModel from the setup methods to UpdateLayers.
    /// </summary>
    private struct LayerState
    {
        public LayerState(IReadOnlyList<IViaStackDataObject> dataObjects, TV7_Layer layer, string name, SolidColorBrush color)
        {
            DataObjects = dataObjects;
            Layer = layer;
            Name = name;
            Color = color;
        }

        public IReadOnlyList<IViaStackDataObject> DataObjects { get; }

        public TV7_Layer Layer { get; }

        public string Name { get; }

        public SolidColorBrush Color { get; }
    }
}
