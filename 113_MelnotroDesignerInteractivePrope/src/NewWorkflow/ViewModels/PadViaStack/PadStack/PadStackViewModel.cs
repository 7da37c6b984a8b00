/*
 * Builds and maintains the pad-stack editor state for one or more selected pads: copper layer
 * rows, an optional hole layer, and paste and solder expansion groups. The owner's selected mode
 * picks the build path: simple, top/middle/bottom, or full local stack. Each path fills
 * CopperLayers, sets the hole and expansion containers, and then SetupLayers subscribes to every
 * resulting layer's IsExpandedChanged. OnLayerExpandedChanged keeps at most one layer expanded and
 * stores its layer id in the shared properties data. RestoreExpandedLayer reads that id back after
 * each build, which is how the expanded row survives a rebuild in Update.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Edp.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Collections.ObjectModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack
{
  /// <summary>
  /// View model for the pad-stack content of the pad/via stack editor. It creates one child layer
  /// view model per displayed layer and passes its converters and shared data on to each of them.
  /// </summary>
  internal class PadStackViewModel : ViewModelBase<PcbPadDataObject>, IPadViaStackContentViewModel
  {
    /// <summary>
    /// The length formatter, shape service and both percentage converters are only handed on to the
    /// child layer view models created in the setup methods.
    /// </summary>
    private readonly LengthValueConverter lengthFormatter;
    private readonly ShapeService shapeService;
    private readonly DoublePercentageConvertor doublePercentageConvertor;
    private readonly BytePercentageConvertor bytePercentageConvertor;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    /// <summary>
    /// Taken from propertiesSharedData in the constructor. Update consults it so that no rebuild
    /// happens while the owner's property is being written.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;
    private PadHoleLayerViewModel padHoleLayerViewModel;
    private PadExpansionLayersContainerViewModel padPasteLayersContainerViewModel;
    private PadExpansionLayersContainerViewModel padSolderLayersContainerViewModel;
    /// <summary>
    /// Re-entrancy guard for OnLayerExpandedChanged. Collapsing the previously expanded layer can
    /// raise IsExpandedChanged again, and this flag makes that nested call return at once.
    /// </summary>
    private bool onLayerExpandedChangedIsProcessing;
    /// <summary>
    /// The one layer this instance currently holds as expanded, or null. It is reset before every
    /// rebuild so that a layer from an earlier build is never collapsed through it.
    /// </summary>
    private PadLayerViewModelBase expandedLayer;

    /// <summary>
    /// Copper rows in display order; each row's index is assigned by UpdateCopperLayers.
    /// </summary>
    public ObservableCollectionEx<PadCopperLayerViewModel> CopperLayers { get; } = new ObservableCollectionEx<PadCopperLayerViewModel>();

    public PadStackViewModel(IReadOnlyList<PcbPadDataObject> dataObjects, PadViaStackViewModel owner, LengthValueConverter lengthFormatter, ShapeService shapeService, DoublePercentageConvertor doublePercentageConvertor, BytePercentageConvertor bytePercentageConvertor, PcbPropertiesSharedData propertiesSharedData)
      : base(dataObjects)
    {
      this.lengthFormatter = lengthFormatter;
      this.shapeService = shapeService;
      this.doublePercentageConvertor = doublePercentageConvertor;
      this.bytePercentageConvertor = bytePercentageConvertor;
      this.propertiesSharedData = propertiesSharedData;
      this.updateStrategy = propertiesSharedData.UpdateStrategy;
      this.Owner = owner;
      // With no selected mode nothing is built, so CopperLayers stays empty and the hole and
      // expansion properties stay null.
      if (this.Mode == null)
        return;
      this.SetupLayers();
      // This must follow SetupLayers, because the layers it searches and their expand handlers
      // only exist after that call.
      this.RestoreExpandedLayer();
    }

    /// <summary>
    /// Releases the base data objects first, then those of every layer in EnumerateAllLayers:
    /// copper, hole, paste and solder.
    /// </summary>
    public void ReleaseDataObjects()
    {
      base.ReleaseDataObjectsBase();
      foreach (PadLayerViewModelBase allLayer in this.EnumerateAllLayers())
        allLayer.ReleaseDataObjects();
    }

    /// <summary>
    /// Supplies the selected mode, the property id checked in Update, and is passed to every child
    /// layer view model.
    /// </summary>
    public PadViaStackViewModel Owner { get; }

    public PadHoleLayerViewModel PadHoleLayerViewModel
    {
      get => this.padHoleLayerViewModel;
      private set
      {
        // Assigned by the setup methods, and set back to null by Update before each rebuild.
        this.Set<PadHoleLayerViewModel>(ref this.padHoleLayerViewModel, value, nameof (PadHoleLayerViewModel));
      }
    }

    public PadExpansionLayersContainerViewModel PadPasteLayersContainerViewModel
    {
      get => this.padPasteLayersContainerViewModel;
      set
      {
        this.Set<PadExpansionLayersContainerViewModel>(ref this.padPasteLayersContainerViewModel, value, nameof (PadPasteLayersContainerViewModel));
      }
    }

    public PadExpansionLayersContainerViewModel PadSolderLayersContainerViewModel
    {
      get => this.padSolderLayersContainerViewModel;
      set
      {
        this.Set<PadExpansionLayersContainerViewModel>(ref this.padSolderLayersContainerViewModel, value, nameof (PadSolderLayersContainerViewModel));
      }
    }

    /// <summary>
    /// Read through the owner on each access, so it always reflects the owner's current selection
    /// rather than the mode at construction.
    /// </summary>
    public ModeViewModel Mode => this.Owner.SelectedMode;

    /// <summary>
    /// Lazily yields text the editor can be searched by. The fixed copper labels come first even
    /// when CopperLayers is empty, followed by each copper row's own strings. The hole labels and
    /// hole strings appear only when a hole layer exists, and the paste and solder groups
    /// contribute only when they are set.
    /// </summary>
    public IEnumerable<string> GetSearchableStrings()
    {
      yield return Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_SignalLayersGroup;
      yield return Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_XSize;
      yield return Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_YSize;
      yield return Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_Shape;
      yield return Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_Relief;
      foreach (PadCopperLayerViewModel copperLayer in (Collection<PadCopperLayerViewModel>) this.CopperLayers)
      {
        foreach (string searchableString in copperLayer.GetSearchableStrings())
          yield return searchableString;
      }
      if (this.PadHoleLayerViewModel != null)
      {
        yield return Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties.Resources.PadLayerEditor_Hole;
        yield return Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_HoleSize;
        yield return Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_HoleLength;
        yield return Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_HoleShape;
        yield return Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_Plated;
        foreach (string searchableString in this.PadHoleLayerViewModel.GetSearchableStrings())
          yield return searchableString;
      }
      if (this.PadPasteLayersContainerViewModel != null)
      {
        foreach (string searchableString in this.PadPasteLayersContainerViewModel.GetSearchableStrings())
          yield return searchableString;
      }
      if (this.PadSolderLayersContainerViewModel != null)
      {
        foreach (string searchableString in this.PadSolderLayersContainerViewModel.GetSearchableStrings())
          yield return searchableString;
      }
    }

    /// <summary>
    /// Rebuilds all layers from the current mode and data objects. It returns without changes while
    /// the update strategy reports that the owner's property is being updated.
    /// </summary>
    public void Update()
    {
      if (this.updateStrategy.IsUpdatingProperty(this.Owner.PropertyId))
        return;
      // Cleared so that OnLayerExpandedChanged during the rebuild does not try to collapse a layer
      // that belonged to the old build.
      this.expandedLayer = (PadLayerViewModelBase) null;
      foreach (PadCopperLayerViewModel copperLayer in (Collection<PadCopperLayerViewModel>) this.CopperLayers)
        copperLayer.ReleaseDataObjects();
      this.PadHoleLayerViewModel = (PadHoleLayerViewModel) null;
      this.PadPasteLayersContainerViewModel = (PadExpansionLayersContainerViewModel) null;
      this.PadSolderLayersContainerViewModel = (PadExpansionLayersContainerViewModel) null;
      if (this.Mode != null)
      {
        this.SetupLayers();
        this.RestoreExpandedLayer();
      }
      else
        this.CopperLayers.Clear();
      // By the INotifyPropertyChanged convention, an empty property name signals that every
      // property may have changed, so bindings re-read all of them.
      this.OnPropertyChanged(string.Empty);
    }

    /// <summary>
    /// Re-expands the layer whose id is stored in propertiesSharedData.ExpandedPadStackLayerId. The
    /// id is held outside this instance, so it outlasts the rebuild in Update. When the stored id
    /// is null or matches no layer, nothing is expanded.
    /// </summary>
    private void RestoreExpandedLayer()
    {
      this.expandedLayer = (PadLayerViewModelBase) null;
      foreach (PadLayerViewModelBase allLayer in this.EnumerateAllLayers())
      {
        uint? stackLayerId = this.propertiesSharedData.ExpandedPadStackLayerId;
        uint layerId = allLayer.LayerId;
        if (stackLayerId.HasValue && stackLayerId.GetValueOrDefault() == layerId)
        {
          // The break keeps this to the first matching layer in EnumerateAllLayers order, so at
          // most one layer is expanded here.
          allLayer.IsExpanded = true;
          break;
        }
      }
    }

    /// <summary>
    /// Yields layers in a fixed order: copper rows, the hole layer, then each paste layer and each
    /// solder layer. Release, restore and handler subscription all rely on this single order.
    /// </summary>
    private IEnumerable<PadLayerViewModelBase> EnumerateAllLayers()
    {
      foreach (PadCopperLayerViewModel copperLayer in (Collection<PadCopperLayerViewModel>) this.CopperLayers)
        yield return (PadLayerViewModelBase) copperLayer;
      if (this.PadHoleLayerViewModel != null)
        yield return (PadLayerViewModelBase) this.PadHoleLayerViewModel;
      if (this.PadPasteLayersContainerViewModel != null)
      {
        foreach (PadExpansionLayerViewModel layer in this.PadPasteLayersContainerViewModel.EnumerateLayers())
          yield return (PadLayerViewModelBase) layer;
      }
      if (this.PadSolderLayersContainerViewModel != null)
      {
        foreach (PadExpansionLayerViewModel layer in this.PadSolderLayersContainerViewModel.EnumerateLayers())
          yield return (PadLayerViewModelBase) layer;
      }
    }

    /// <summary>
    /// Dispatches on the pad mode. A mode other than the three handled cases builds no layers, and
    /// the loop below then subscribes to nothing new.
    /// </summary>
    private void SetupLayers()
    {
      RT_PCB.TPadMode tpadMode = this.Mode.Model;
      switch (tpadMode)
      {
        case RT_PCB.TPadMode.Simple:
          this.SetupLayersSimpleMode();
          break;
        case RT_PCB.TPadMode.TopMiddleBot:
          this.SetupLayersTopMiddleBottom();
          break;
        case RT_PCB.TPadMode.LocalStack:
          this.SetupLayersFullStack();
          break;
      }
      // Every layer built above gets the expand handler, which is what enforces the
      // single-expanded-layer rule across copper, hole and expansion layers.
      foreach (PadLayerViewModelBase allLayer in this.EnumerateAllLayers())
        allLayer.IsExpandedChanged += new EventHandler(this.OnLayerExpandedChanged);
    }

    /// <summary>
    /// Simple mode shows one copper row for all selected pads. Each pad whose simple type is None
    /// counts as through-hole. It is placed on the multilayer, added to the hole list and added to
    /// both the top and bottom lists. Any other pad keeps its own layer and joins the top or bottom
    /// list according to its flags. A pad with neither flag joins no list.
    /// </summary>
    private void SetupLayersSimpleMode()
    {
      List<global::PCB.V7_Layer> layers = new List<global::PCB.V7_Layer>();
      List<PcbPadDataObject> throughHolePads = new List<PcbPadDataObject>();
      List<PcbPadDataObject> padsTop = new List<PcbPadDataObject>();
      List<PcbPadDataObject> padsBottom = new List<PcbPadDataObject>();
      bool allPadsAreSmd = true;
      foreach (PcbPadDataObject pcbPadDataObject in this.DataObjectsUnchecked)
      {
        SimpleModePadType pcbFlags = pcbPadDataObject.GetSimpleModePadType();
        if (pcbFlags == SimpleModePadType.None)
        {
          layers.Add(new global::PCB.V7_Layer(RT_PCB.TLayerConstant.MULTILAYER));
          throughHolePads.Add(pcbPadDataObject);
          padsTop.Add(pcbPadDataObject);
          padsBottom.Add(pcbPadDataObject);
          allPadsAreSmd = false;
        }
        else
        {
          layers.Add(new global::PCB.V7_Layer(pcbPadDataObject.Layer));
          bool isTop = pcbFlags.HasFlag((Enum) SimpleModePadType.Top);
          bool isBottom = pcbFlags.HasFlag((Enum) SimpleModePadType.Bottom);
          if (isTop)
            padsTop.Add(pcbPadDataObject);
          if (isBottom)
            padsBottom.Add(pcbPadDataObject);
        }
      }
      // The single copper row always uses the top-layer data, whatever layers the pads are
      // actually on; only its displayed name and brush vary.
      Basic.TV7_Layer copperLayer = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.TOP_LAYER).Data;
      // True when every pad resolves to the same layer id. For example, two pads on the top layer
      // give one distinct id, so the value is true; one top pad and one bottom pad give two ids,
      // so it is false. With no pads the count is 0, so the value is false.
      bool allOnOneLayer = layers.Select<global::PCB.V7_Layer, uint>((Func<global::PCB.V7_Layer, uint>) (l => l.ID)).Distinct<uint>().Count<uint>() == 1;
      // A single layer is named after the first pad's layer; mixed layers, or no pads, fall back
      // to the generic signal-layer text.
      string copperLayerName = allOnOneLayer ? this.GetLayerName(this.FirstObjectUnchecked, layers.First<global::PCB.V7_Layer>()) : Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties.Resources.BoardParameters_SignalLayer;
      // The layer colour is used only when all pads share one layer and that layer is not the
      // multilayer. Otherwise the brush is transparent. The && short-circuit also avoids calling
      // First on an empty list.
      SolidColorBrush copperLayerBrush = new SolidColorBrush(allOnOneLayer && layers.First<global::PCB.V7_Layer>().ID != new global::PCB.V7_Layer(RT_PCB.TLayerConstant.MULTILAYER).ID ? layers.First<global::PCB.V7_Layer>().Data.LayerColor().PcbColorToColor() : Colors.Transparent);
      this.UpdateCopperLayers(new PadStackViewModel.CopperLayerState(this.DataObjectsUnchecked, copperLayer, copperLayerName, copperLayerBrush));
      // A hole layer is created only when at least one pad is through-hole, and it covers just
      // those pads.
      if (throughHolePads.Any<PcbPadDataObject>())
        this.PadHoleLayerViewModel = new PadHoleLayerViewModel(throughHolePads, new global::PCB.V7_Layer(RT_PCB.TV6_Layer.PAD_HOLE).Data, this.Owner, this.updateStrategy, this.lengthFormatter, this.shapeService);
      this.SetupExpansionLayersSimpleMode(allPadsAreSmd, padsTop, padsBottom);
    }

    private string GetLayerName(PcbPadDataObject pcbPadObject, global::PCB.V7_Layer layer)
    {
      return pcbPadObject.GetLayerName(layer);
    }

    /// <summary>
    /// Builds the paste and solder groups for simple mode. A combined layer is used only when every
    /// pad is SMD and pads sit on both sides. Through-hole pads are in both lists but clear
    /// allPadsAreSmd, so they always take the split path.
    /// </summary>
    private void SetupExpansionLayersSimpleMode(
      bool allPadsAreSmd,
      List<PcbPadDataObject> padsTop,
      List<PcbPadDataObject> padsBottom)
    {
      Basic.TV7_Layer topPasteLayer = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.TOP_PASTE).Data;
      Basic.TV7_Layer bottomPasteLayer = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.BOTTOM_PASTE).Data;
      Basic.TV7_Layer topSolderLayer = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.TOP_SOLDER).Data;
      Basic.TV7_Layer bottomSolderLayer = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.BOTTOM_SOLDER).Data;
      if (allPadsAreSmd && padsTop.Any<PcbPadDataObject>() && padsBottom.Any<PcbPadDataObject>())
      {
        // Union drops pads that appear in both lists, so each pad is edited once by the combined
        // layer.
        List<PcbPadDataObject> pads = padsTop.Union<PcbPadDataObject>(padsBottom).ToList<PcbPadDataObject>();
        TopBottomLayerMatcher pasteLayerMatcher = new TopBottomLayerMatcher(padsTop, topPasteLayer, padsBottom, bottomPasteLayer);
        // One combined paste row with index 0 and a transparent brush. The matcher receives both
        // pad lists and both paste layers.
        this.PadPasteLayersContainerViewModel = new PadExpansionLayersContainerViewModel(Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_PasteLayersGroup, (PadExpansionLayerViewModel) new PadPasteLayerViewModel(pads, pasteLayerMatcher, Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties.Resources.BoardParameters_PasteLayer, Brushes.Transparent, this.Owner, this.propertiesSharedData, this.lengthFormatter, this.shapeService, this.doublePercentageConvertor, this.bytePercentageConvertor, 0), this);
        TopBottomLayerMatcher solderLayerMatcher = new TopBottomLayerMatcher(padsTop, topSolderLayer, padsBottom, bottomSolderLayer);
        this.PadSolderLayersContainerViewModel = new PadExpansionLayersContainerViewModel(Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_SolderLayersGroup, (PadExpansionLayerViewModel) new PadSolderLayerViewModel(pads, solderLayerMatcher, Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties.Resources.BoardParameters_SolderLayer, Brushes.Transparent, this.Owner, this.propertiesSharedData, this.lengthFormatter, this.shapeService, this.doublePercentageConvertor, this.bytePercentageConvertor, 0), this);
      }
      else
      {
        // The split path uses index 0 for top and 1 for bottom. A side with no pads gets null, and
        // the container still receives that null. For example, a single top SMD pad yields only a
        // top paste row and a top solder row.
        PadPasteLayerViewModel pasteTop = padsTop.Any<PcbPadDataObject>() ? new PadPasteLayerViewModel(padsTop, (ILayerMatcher) new OneLayerMatcher(topPasteLayer), new global::PCB.V7_Layer(RT_PCB.TV6_Layer.TOP_PASTE).ToString(), new SolidColorBrush(topPasteLayer.LayerColor().PcbColorToColor()), this.Owner, this.propertiesSharedData, this.lengthFormatter, this.shapeService, this.doublePercentageConvertor, this.bytePercentageConvertor, 0) : (PadPasteLayerViewModel) null;
        PadPasteLayerViewModel pasteBottom = padsBottom.Any<PcbPadDataObject>() ? new PadPasteLayerViewModel(padsBottom, (ILayerMatcher) new OneLayerMatcher(bottomPasteLayer), new global::PCB.V7_Layer(RT_PCB.TV6_Layer.BOTTOM_PASTE).ToString(), new SolidColorBrush(bottomPasteLayer.LayerColor().PcbColorToColor()), this.Owner, this.propertiesSharedData, this.lengthFormatter, this.shapeService, this.doublePercentageConvertor, this.bytePercentageConvertor, 1) : (PadPasteLayerViewModel) null;
        // The paste group is created only when at least one side has pads.
        if (pasteTop != null || pasteBottom != null)
          this.PadPasteLayersContainerViewModel = new PadExpansionLayersContainerViewModel(Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_PasteLayersGroup, (PadExpansionLayerViewModel) pasteTop, (PadExpansionLayerViewModel) pasteBottom, this);
        PadSolderLayerViewModel solderTop = padsTop.Any<PcbPadDataObject>() ? new PadSolderLayerViewModel(padsTop, (ILayerMatcher) new OneLayerMatcher(topSolderLayer), new global::PCB.V7_Layer(RT_PCB.TV6_Layer.TOP_SOLDER).ToString(), new SolidColorBrush(topSolderLayer.LayerColor().PcbColorToColor()), this.Owner, this.propertiesSharedData, this.lengthFormatter, this.shapeService, this.doublePercentageConvertor, this.bytePercentageConvertor, 0) : (PadSolderLayerViewModel) null;
        PadSolderLayerViewModel solderBottom = padsBottom.Any<PcbPadDataObject>() ? new PadSolderLayerViewModel(padsBottom, (ILayerMatcher) new OneLayerMatcher(bottomSolderLayer), new global::PCB.V7_Layer(RT_PCB.TV6_Layer.BOTTOM_SOLDER).ToString(), new SolidColorBrush(bottomSolderLayer.LayerColor().PcbColorToColor()), this.Owner, this.propertiesSharedData, this.lengthFormatter, this.shapeService, this.doublePercentageConvertor, this.bytePercentageConvertor, 1) : (PadSolderLayerViewModel) null;
        // The two solder rows are linked to each other only when both exist; true is passed for
        // the top row and false for the bottom row.
        if (solderTop != null && solderBottom != null)
        {
          solderTop.SetupPairLayer(solderBottom, true);
          solderBottom.SetupPairLayer(solderTop, false);
        }
        // Returning here leaves the solder group null, while any paste group set above is kept.
        if (solderTop == null && solderBottom == null)
          return;
        this.PadSolderLayersContainerViewModel = new PadExpansionLayersContainerViewModel(Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_SolderLayersGroup, (PadExpansionLayerViewModel) solderTop, (PadExpansionLayerViewModel) solderBottom, this);
      }
    }

    /// <summary>
    /// Top/middle/bottom mode shows three fixed copper rows: top, first mid layer and bottom. Each
    /// row covers all selected pads. A hole layer is always created, followed by the regular paste
    /// and solder groups.
    /// </summary>
    private void SetupLayersTopMiddleBottom()
    {
      global::PCB.V7_Layer topLayer = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.TOP_LAYER);
      PadStackViewModel.CopperLayerState topLayerState = new PadStackViewModel.CopperLayerState(this.DataObjectsUnchecked, topLayer.Data, topLayer.ToString(), new SolidColorBrush(topLayer.Data.LayerColor().PcbColorToColor()));
      global::PCB.V7_Layer midLayer = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.MID_LAYER_1);
      PadStackViewModel.CopperLayerState midLayerState = new PadStackViewModel.CopperLayerState(this.DataObjectsUnchecked, midLayer.Data, midLayer.ToString(), new SolidColorBrush(midLayer.Data.LayerColor().PcbColorToColor()));
      global::PCB.V7_Layer bottomLayer = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.BOTTOM_LAYER);
      PadStackViewModel.CopperLayerState bottomLayerState = new PadStackViewModel.CopperLayerState(this.DataObjectsUnchecked, bottomLayer.Data, bottomLayer.ToString(), new SolidColorBrush(bottomLayer.Data.LayerColor().PcbColorToColor()));
      this.UpdateCopperLayers(topLayerState, midLayerState, bottomLayerState);
      this.PadHoleLayerViewModel = new PadHoleLayerViewModel(this.DataObjectsUnchecked, new global::PCB.V7_Layer(RT_PCB.TV6_Layer.PAD_HOLE).Data, this.Owner, this.updateStrategy, this.lengthFormatter, this.shapeService);
      this.SetupExpansionLayersRegular();
    }

    /// <summary>
    /// Local-stack mode creates one copper row per signal layer of the first selected pad, hidden
    /// layers included. Each row covers all selected pads and takes its name from the layer object.
    /// The hole layer and the regular expansion groups are then set up as in the top/middle/bottom
    /// mode.
    /// </summary>
    private void SetupLayersFullStack()
    {
      List<PadStackViewModel.CopperLayerState> layerStates = new List<PadStackViewModel.CopperLayerState>();
      this.FirstObjectUnchecked.IterateSignalLayersIncludeHidden((Action<RT_PCB.IPCB_LayerObject>) (l =>
      {
        Basic.TV7_Layer data = new global::PCB.V7_Layer(l.V7_LayerID()).Data;
        layerStates.Add(new PadStackViewModel.CopperLayerState(this.DataObjectsUnchecked, data, l.GetState_LayerName(), new SolidColorBrush(data.LayerColor().PcbColorToColor())));
      }));
      this.UpdateCopperLayers(layerStates.ToArray());
      this.PadHoleLayerViewModel = new PadHoleLayerViewModel(this.DataObjectsUnchecked, new global::PCB.V7_Layer(RT_PCB.TV6_Layer.PAD_HOLE).Data, this.Owner, this.updateStrategy, this.lengthFormatter, this.shapeService);
      this.SetupExpansionLayersRegular();
    }

    /// <summary>
    /// Replaces CopperLayers with one PadCopperLayerViewModel per state, in the order given.
    /// layerNum is a fresh local on each call and is incremented as the Select is enumerated, so
    /// the rows receive indices 0, 1, 2 and so on. For example, three states give indices 0, 1 and
    /// 2.
    /// </summary>
    private void UpdateCopperLayers(
      params PadStackViewModel.CopperLayerState[] newLayersState)
    {
      int layerNum = 0;
      this.CopperLayers.ReplaceAllSuppressChangeEvents(((IEnumerable<PadStackViewModel.CopperLayerState>) newLayersState).Select<PadStackViewModel.CopperLayerState, PadCopperLayerViewModel>((Func<PadStackViewModel.CopperLayerState, PadCopperLayerViewModel>) (s => new PadCopperLayerViewModel(s.DataObjects, s.Layer, s.Name, s.Color, this.Owner, this.propertiesSharedData, this.lengthFormatter, this.doublePercentageConvertor, this.bytePercentageConvertor, this.shapeService, layerNum++))));
    }

    /// <summary>
    /// Regular modes always create both paste layers and both solder layers over all selected pads.
    /// Top layers use index 0 and bottom layers use index 1, and the two solder layers are paired
    /// with each other in the same way as the split simple-mode path.
    /// </summary>
    private void SetupExpansionLayersRegular()
    {
      Basic.TV7_Layer topPasteLayer = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.TOP_PASTE).Data;
      Basic.TV7_Layer bottomPasteLayer = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.BOTTOM_PASTE).Data;
      string topPasteLayerName = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.TOP_PASTE).ToString();
      string bottomPasteLayerName = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.BOTTOM_PASTE).ToString();
      this.PadPasteLayersContainerViewModel = new PadExpansionLayersContainerViewModel(Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_PasteLayersGroup, (PadExpansionLayerViewModel) new PadPasteLayerViewModel(this.DataObjectsUnchecked, (ILayerMatcher) new OneLayerMatcher(topPasteLayer), topPasteLayerName, new SolidColorBrush(topPasteLayer.LayerColor().PcbColorToColor()), this.Owner, this.propertiesSharedData, this.lengthFormatter, this.shapeService, this.doublePercentageConvertor, this.bytePercentageConvertor, 0), (PadExpansionLayerViewModel) new PadPasteLayerViewModel(this.DataObjectsUnchecked, (ILayerMatcher) new OneLayerMatcher(bottomPasteLayer), bottomPasteLayerName, new SolidColorBrush(bottomPasteLayer.LayerColor().PcbColorToColor()), this.Owner, this.propertiesSharedData, this.lengthFormatter, this.shapeService, this.doublePercentageConvertor, this.bytePercentageConvertor, 1), this);
      Basic.TV7_Layer topSolderLayer = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.TOP_SOLDER).Data;
      Basic.TV7_Layer bottomSolderLayer = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.BOTTOM_SOLDER).Data;
      string topSolderLayerName = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.TOP_SOLDER).ToString();
      string bottomSolderLayerName = new global::PCB.V7_Layer(RT_PCB.TV6_Layer.BOTTOM_SOLDER).ToString();
      PadSolderLayerViewModel solderTop = new PadSolderLayerViewModel(this.DataObjectsUnchecked, (ILayerMatcher) new OneLayerMatcher(topSolderLayer), topSolderLayerName, new SolidColorBrush(topSolderLayer.LayerColor().PcbColorToColor()), this.Owner, this.propertiesSharedData, this.lengthFormatter, this.shapeService, this.doublePercentageConvertor, this.bytePercentageConvertor, 0);
      PadSolderLayerViewModel solderBottom = new PadSolderLayerViewModel(this.DataObjectsUnchecked, (ILayerMatcher) new OneLayerMatcher(bottomSolderLayer), bottomSolderLayerName, new SolidColorBrush(bottomSolderLayer.LayerColor().PcbColorToColor()), this.Owner, this.propertiesSharedData, this.lengthFormatter, this.shapeService, this.doublePercentageConvertor, this.bytePercentageConvertor, 1);
      solderTop.SetupPairLayer(solderBottom, true);
      solderBottom.SetupPairLayer(solderTop, false);
      this.PadSolderLayersContainerViewModel = new PadExpansionLayersContainerViewModel(Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.PadLayerEditor_SolderLayersGroup, (PadExpansionLayerViewModel) solderTop, (PadExpansionLayerViewModel) solderBottom, this);
    }

    /// <summary>
    /// Keeps at most one layer expanded. The sender must be a PadLayerViewModelBase, because the
    /// cast is unchecked. Any previously expanded layer is collapsed and the stored id is cleared;
    /// then, if the sender is now expanded, it becomes expandedLayer and its id is stored. For
    /// example, with A expanded and B then expanded, A is collapsed and B's id is stored. If A
    /// itself is collapsed, the id stays null.
    /// </summary>
    public void OnLayerExpandedChanged(object sender, EventArgs args)
    {
      PadLayerViewModelBase layerViewModel = (PadLayerViewModelBase) sender;
      if (this.onLayerExpandedChangedIsProcessing)
        return;
      this.onLayerExpandedChangedIsProcessing = true;
      try
      {
        if (this.expandedLayer != null)
        {
          this.expandedLayer.IsExpanded = false;
          this.expandedLayer = (PadLayerViewModelBase) null;
          this.propertiesSharedData.ExpandedPadStackLayerId = new uint?();
        }
        if (!layerViewModel.IsExpanded)
          return;
        this.expandedLayer = layerViewModel;
        this.propertiesSharedData.ExpandedPadStackLayerId = new uint?(layerViewModel.LayerId);
      }
      finally
      {
        // Reset in finally so that an exception from a layer's IsExpanded setter cannot leave the
        // handler permanently disabled.
        this.onLayerExpandedChangedIsProcessing = false;
      }
    }

    /// <summary>
    /// Bundles the inputs for one copper row: the pads it covers, its layer data, its displayed
    /// name and its brush. UpdateCopperLayers turns each instance into a PadCopperLayerViewModel.
    /// </summary>
    private struct CopperLayerState
    {
      public CopperLayerState(
        IReadOnlyList<PcbPadDataObject> dataObjects,
        Basic.TV7_Layer layer,
        string name,
        SolidColorBrush color)
      {
        this.DataObjects = dataObjects;
        this.Layer = layer;
        this.Name = name;
        this.Color = color;
      }

      public IReadOnlyList<PcbPadDataObject> DataObjects { get; }

      public Basic.TV7_Layer Layer { get; }

      public string Name { get; }

      public SolidColorBrush Color { get; }
    }
  }
}
