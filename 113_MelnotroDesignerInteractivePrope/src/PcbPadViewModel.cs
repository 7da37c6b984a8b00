/*
 * Drives the property panel for one or more selected PCB pads, routing every edit onto each
 * selected pad's data object and keeping the shown per-layer wrappers in step. Scalar properties
 * read and write through the base class's named data-object accessors, each behind a reentrancy
 * flag. Edits made inside the LayerSizesAndShapes grid arrive through
 * ProcessWrapperPropertyChange. They are split between hole edits and layer edits, then copied to
 * the matching wrapper of every other selected pad, often inside
 * BeginAtomicUpdate/EndAtomicUpdate. Hole size, hole width and counter-hole sizes are
 * cross-validated before writing. A cached visualizer object, PrimitiveData, is dropped whenever a
 * render-affecting value changes and rebuilt on next read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Dxp.Interfaces;
using Melnotro.Edp.Interfaces;
using Basic;
using RT_PCB;
using xPCBTypes;
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
  /// <summary>
  /// View model for pad selections. DataObjects always holds PcbPadDataObject instances, and most
  /// members assume that cast holds.
  /// </summary>
  [WarmUp]
  public class PcbPadViewModel : PcbStackObjectViewModel, IPcbPrimitiveWithLayer, IPcbNetHolder
  {
    /// <summary>
    /// Answers top, bottom and multi-layer questions about a layer wrapper, which SetLayer uses to
    /// decide which tenting flags to clear.
    /// </summary>
    private readonly ILayerHelperService layerHelperService;
    /// <summary>
    /// Cached in Initialize so that validation errors can be added to or cleared from the HoleSize
    /// and HoleWidth rows directly. SetHoleSize and SetHoleWidth use these without a null check, so
    /// Initialize must run before either property is assigned.
    /// </summary>
    private IViewModelProperty holeSizeProperty;
    private IViewModelProperty holeWidthProperty;
    /// <summary>
    /// Reentrancy guards: while a setter is writing, a nested assignment to the same property, for
    /// example one caused by a change notification, returns at once instead of recursing.
    /// </summary>
    private bool supressHoleSize;
    private bool supressHoleWidth;
    public const string PadOffsetAllLayersCaptionPropertyName = "PadOffsetAllLayersCaption";
    public const string IsSelectedMultiLayerPropertyName = "IsSelectedMultiLayer";
    /// <summary>
    /// Lazily built visualizer input. It is set to null when a render-affecting property changes so
    /// that the next PrimitiveData read rebuilds it from the current pad.
    /// </summary>
    private PadViaVisualizerData primitiveData;
    /// <summary>
    /// Which layer row the view shows expanded; stored only here and announced through
    /// ExpandedLayerId.
    /// </summary>
    private uint? expandedLayerId;
    /// <summary>
    /// Property names whose change alters how the pad is drawn. OnPropertyChanged clears
    /// primitiveData for any of these unless the view model is loading.
    /// </summary>
    private static readonly HashSet<string> padRenderAffectedProperties = new HashSet<string>()
    {
      "Layer",
      "PadViaTemplate",
      "Rotation",
      "XPadOffsetAllLayers",
      "YPadOffsetAllLayers",
      "Mode",
      "HoleSize",
      "HoleRotation",
      "HolePositiveTolerance",
      "HoleNegativeTolerance",
      "Plated",
      "HoleWidth",
      "SolderMaskExpansionMode",
      "SolderMaskExpansionTop",
      "SolderMaskExpansionBottom",
      "SolderMaskExpansionFromHoleEdge",
      "PasteMaskExpansionMode",
      "PasteMaskExpansion"
    };
    /// <summary>
    /// A single shared converter formats offsets and validation values in the current measurement
    /// system; it holds no per-instance state here.
    /// </summary>
    private static readonly LengthValueConverter LengthValueConverter = new LengthValueConverter();
    /// <summary>
    /// Backing list for NotificationMessages, cleared and refilled on every reload.
    /// </summary>
    private readonly ObservableCollection<PanelNotificationMessage> notificationMessages = new ObservableCollection<PanelNotificationMessage>();

    /// <summary>
    /// Returns an information message, with a command and a Shift + C hotkey, for the first of four
    /// mask layers that the primitive is custom-editing, or null when none is. The command locks
    /// the shared union on that same layer.
    /// </summary>
    public static PanelNotificationMessage GetCompleteEditingMessage(
      PcbPrimitiveDataObject primitive)
    {
      // The layers are built with the V6 enum and converted to V7 so that they match what
      // IsCustomMaskInEditMode expects. Their order decides which layer wins when several are in
      // edit mode.
      Basic.TV7_Layer[] tv7_LayerArray = new Basic.TV7_Layer[4]
      {
        global::PCB.V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eTopSolder),
        global::PCB.V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eBottomSolder),
        global::PCB.V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eTopPaste),
        global::PCB.V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eBottomPaste)
      };
      for (int index = 0; index < tv7_LayerArray.Length; ++index)
      {
        Basic.TV7_Layer tv7Layer = tv7_LayerArray[index];
        // The lambda captures tv7Layer, which is declared inside the loop body, so the command
        // locks the layer that matched and not the last one in the array.
        if (PcbHelper.Pad.IsCustomMaskInEditMode(primitive.WrappedPcbObject, tv7Layer))
          return new PanelNotificationMessage(NotificationMessageType.Information, Properties.Resources.PadEditMode_Custom_MesssageTitle, Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties.Resources.PadEditMode_Custom_Complete, (ICommand) new Melnotro.Controls.Wpf.SimpleCommand((Action) (() => primitive.SetSharedUnionLocked(tv7Layer, true)))) { HotKey = "Shift + C" };
      }
      // No mask layer is in edit mode. Callers add this result to the message list without
      // checking it.
      return (PanelNotificationMessage) null;
    }

    public PcbPadViewModel(
      ILayerHelperService layerHelperService,
      INavigationPcbService navigationPcbService,
      ISettingsService settingsService)
      : base(navigationPcbService, settingsService)
    {
      this.layerHelperService = layerHelperService;
    }

    /// <summary>
    /// Runs base initialization first because the named properties only exist after it; the two
    /// lookups then cache the hole rows used for validation.
    /// </summary>
    public override void Initialize()
    {
      base.Initialize();
      this.holeSizeProperty = this.GetPropertyByName("HoleSize");
      this.holeWidthProperty = this.GetPropertyByName("HoleWidth");
    }

    /// <summary>
    /// The behaviors attached to this view model. Each adds its own properties or commands next to
    /// those defined here.
    /// </summary>
    public override IEnumerable<System.Type> GetAssociatedBehaviorTypes() => (IEnumerable<System.Type>) new List<System.Type>()
    {
      typeof (LocationBehavior),
      typeof (PcbNetActionBehavior),
      typeof (PcbStackObjectPasteMaskExpansionBehavior),
      typeof (PcbStackObjectSolderMaskExpansionBehavior),
      typeof (PcbStackObjectLinkedToLibraryBehavior),
      typeof (PcbPadBehavior),
      typeof (PcbLibraryPrimitiveBehavior),
      typeof (PcbNetPrimitiveBehavior),
      typeof (PadCounterholeFeatureBehavior)
    };

    /// <summary>
    /// Per-property reentrancy guards for the setters below; each is true only while its own setter
    /// is inside its try block.
    /// </summary>
    private bool supressLayer = false;
private bool supressRotation = false;
private bool supressPlated = false;
private bool supressHoleType = false;
private bool supressHoleRotation = false;
private bool supressName = false;
private bool supressPinPackageLength = false;
private bool supressJumperID = false;
private bool supressDaisyChainStyle = false;
private bool supressXPadOffsetAllLayers = false;
private bool supressYPadOffsetAllLayers = false;
private bool supressTopCounterHoleFeature = false;
private bool supressTopCounterHoleFeatureSize = false;
private bool supressTopCounterHoleFeatureDepth = false;
private bool supressTopCounterHoleFeatureAngle = false;
private bool supressBottomCounterHoleFeature = false;
private bool supressBottomCounterHoleFeatureSize = false;
private bool supressBottomCounterHoleFeatureDepth = false;
private bool supressBottomCounterHoleFeatureAngle = false;
    /// <summary>
    /// Hole diameter. The counter-hole check runs before the guard is taken, so a
    /// ValidationException leaves nothing written.
    /// </summary>
    [DisplayName("Hole Size")]
    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> HoleSize
    {
      get => this.GetHoleSize();
      set
      {
        if (this.supressHoleSize)
          return;
        // Throws if the new size would exceed an existing counterbore or countersink size on any
        // selected pad.
        this.CheckHolesSize(value);
        try
        {
          this.supressHoleSize = true;
          this.SetHoleSize(value);
        }
        finally
        {
          this.supressHoleSize = false;
        }
      }
    }

    /// <summary>
    /// Slot length, shown as "Length". SetHoleWidth rejects values smaller than the current hole
    /// size.
    /// </summary>
    [DisplayName("Length")]
    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> HoleWidth
    {
      get => this.GetHoleWidth();
      set
      {
        if (this.supressHoleWidth)
          return;
        try
        {
          this.supressHoleWidth = true;
          this.SetHoleWidth(value);
        }
        finally
        {
          this.supressHoleWidth = false;
        }
      }
    }

    /// <summary>
    /// Reading this property also registers the enumerator for wrapper inspection, so edits inside
    /// it reach ProcessWrapperPropertyChange.
    /// </summary>
    public INotifyEnumerator<IPcbPadLayerWrapper> LayerSizesAndShapes => this.GetLayerSizesAndShapesInspect();

    private INotifyEnumerator<IPcbPadLayerWrapper> GetLayerSizesAndShapesInspect()
    {
      INotifyEnumerator<IPcbPadLayerWrapper> enumerator = this.GetLayerSizesAndShapes();
      // Registered under the same name that OnDataObjectsChanging removes and that
      // ProcessWrapperPropertyChange tests for.
      this.WrapperInspect("LayerSizesAndShapes", (IEnumerable<IBaseWrapper>) enumerator);
      return enumerator;
    }

    /// <summary>
    /// In special simple mode the grid shows the pad that FindPadWithMaxLayersNumberForSimpleMode
    /// picks, so that rows cover as many layers as any selected pad has. Otherwise it shows the
    /// first pad's rows. Returns null when there are no data objects.
    /// </summary>
    private INotifyEnumerator<IPcbPadLayerWrapper> GetLayerSizesAndShapes()
    {
      if (this.IsSpecialLayersAssociationRuleForSimpleModeEnabled())
        return this.FindPadWithMaxLayersNumberForSimpleMode()?.LayerSizesAndShapes;
      IEnumerable<PcbPadDataObject> dataObjects = this.DataObjects;
      return (dataObjects != null ? dataObjects.FirstOrDefault<PcbPadDataObject>() : (PcbPadDataObject) null)?.LayerSizesAndShapes;
    }

    /// <summary>
    /// Checks a new counter-hole size against each selected pad's hole and throws on the first pad
    /// whose hole is larger. A null value or no selection passes unchecked.
    /// </summary>
    private void CheckCounterHolesSize(
      TCounterHoleDirection direction,
      SmartNumericValue<int> newValue)
    {
      if (newValue == null || this.DataObjects == null)
        return;
      foreach (PcbPadDataObject dataObject in this.DataObjects)
      {
        // For a calculated value, the pad's current counter-hole size on the chosen side becomes
        // the parameter, so each pad is checked against its own computed result. Example: bottom
        // size 50 with a calculated value of doubling gives 100.
        if (newValue.IsCalculated)
          newValue.SetNumericParam(direction == TCounterHoleDirection.Bottom ? dataObject.BottomCounterHoleFeatureSize : dataObject.TopCounterHoleFeatureSize);
        int counterHoleSize = (int) newValue.Compute();
        // Equal sizes pass. Hole 40 with a new counter size of 40 is accepted; with 39 it throws.
        if (dataObject.HoleSize > counterHoleSize)
          throw new ValidationException("Counter hole must be larger than pad hole");
      }
    }

    /// <summary>
    /// Mirror of CheckCounterHolesSize: the new hole size is computed per pad from that pad's
    /// current hole size and compared only against counter-hole features that are not None.
    /// </summary>
    private void CheckHolesSize(SmartNumericValue<int> newValue)
    {
      if (newValue == null || this.DataObjects == null)
        return;
      foreach (PcbPadDataObject dataObject in this.DataObjects)
      {
        if (newValue.IsCalculated)
          newValue.SetNumericParam(dataObject.HoleSize);
        int holeSize = (int) newValue.Compute();
        // Example: top counterbore of size 50 and bottom feature None. A new hole of 60 throws
        // because of the top side, while 50 passes since only a strictly larger hole fails.
        if (dataObject.TopCounterHoleFeature != PadFeatureType.None && holeSize > dataObject.TopCounterHoleFeatureSize || dataObject.BottomCounterHoleFeature != PadFeatureType.None && holeSize > dataObject.BottomCounterHoleFeatureSize)
          throw new ValidationException("Counter hole must be larger than pad hole");
      }
    }

    /// <summary>
    /// True only when counter holes are enabled globally, no selected pad is single-layer, and
    /// every pad has a round hole. The second All is evaluated only when the first two conditions
    /// hold.
    /// </summary>
    public bool IsCounterHoles
    {
      get
      {
        if (PcbHelper.IsCounterHoles() && this.DataObjects.All<PcbPadDataObject>((Func<PcbPadDataObject, bool>) (x => !x.IsSingleLayerPad)))
          return this.DataObjects.All<PcbPadDataObject>((Func<PcbPadDataObject, bool>) (x => x.HoleType == TExtendedHoleType.eRoundHole));
        return false;
      }
    }

    /// <summary>
    /// Supplies value lists for list-type properties. The grid comes from the same source as
    /// LayerSizesAndShapes, and templates come from the first selected primitive filtered by
    /// PadTemplateFilter.
    /// </summary>
    public override IEnumerable<object> GetPropertyPossibleValues(
      PropertyInfo prop)
    {
      switch (prop.Name)
      {
        case "LayerSizesAndShapes":
          return (IEnumerable<object>) this.GetLayerSizesAndShapes();
        case "PadViaTemplate":
          return ((object) (this.DataObjectsInternal != null ? this.DataObjectsInternal.FirstOrDefault<IDataObject>() : (IDataObject) null) as PcbPrimitiveDataObject)?.GetPadViaTemplates(PcbPrimitiveDataObject.PadTemplateFilter);
        default:
          return base.GetPropertyPossibleValues(prop);
      }
    }

    /// <summary>
    /// Example: offsets of 100 and -50 give "&lt;100 converted&gt;, &lt;-50 converted&gt;", each
    /// converted with the active measurement system.
    /// </summary>
    public string PadOffsetAllLayersCaption => string.Format("{0}, {1}", (object) PcbPadViewModel.LengthValueConverter.Convert(this.XPadOffsetAllLayers, this.MeasurementSystem), (object) PcbPadViewModel.LengthValueConverter.Convert(this.YPadOffsetAllLayers, this.MeasurementSystem));

    public bool IsSelectedMultiLayer { get; set; }

    public bool DifferentTopCounterHoleFeature { get; set; }

    public bool DifferentBottomCounterHoleFeature { get; set; }

    [HiddenForMultiselection]
    public bool IsPreviewShown { get; set; }

    /// <summary>
    /// Built on first read from the first selected pad's source pad. Returns the cached object
    /// until something sets primitiveData to null.
    /// </summary>
    [HiddenForMultiselection]
    public PadViaVisualizerData PrimitiveData => this.primitiveData ?? (this.primitiveData = new PadViaVisualizerData()
    {
      SourcePrimitive = this.DataObjects?.FirstOrDefault<PcbPadDataObject>()?.GetSourcePad()
    });

    /// <summary>
    /// Drops the inspection registration for the old selection's grid before the data objects are
    /// replaced, so edits to old wrappers are not routed here.
    /// </summary>
    protected override void OnDataObjectsChanging()
    {
      base.OnDataObjectsChanging();
      this.RemoveWrapperInspect("LayerSizesAndShapes");
    }

    /// <summary>
    /// Setting this always raises a change notification, even when the value is the same.
    /// </summary>
    public uint? ExpandedLayerId
    {
      get => this.expandedLayerId;
      set
      {
        this.expandedLayerId = value;
        this.OnPropertyChanged("ExpandedLayerId");
      }
    }

    /// <summary>
    /// Entry point for edits made inside inspected wrappers. Only the layer grid is handled; a hole
    /// wrapper is tested before the general layer base type.
    /// </summary>
    public override void ProcessWrapperPropertyChange(
      string viewModelPropertyName,
      IBaseWrapper wrapper,
      string wrapperPropertyName)
    {
      if (string.Equals(viewModelPropertyName, "LayerSizesAndShapes"))
      {
        if (wrapper is PcbHoleSizeAndShapeWrapper holeSizeAndShapeWrapper)
          this.ProcessHolePropertyChange(wrapperPropertyName, holeSizeAndShapeWrapper);
        else if (wrapper is PcbLayerSizeAndShapeWrapperBase layerSizeAndShapeWrapper)
          this.ProcessLayerPropertyChange(wrapperPropertyName, layerSizeAndShapeWrapper);
        // Any grid edit may change the drawn pad, so the visualizer data is rebuilt on the next
        // read.
        this.primitiveData = (PadViaVisualizerData) null;
      }
    }

    /// <summary>
    /// Applies one edited layer property to every selected pad. For each pad it finds the wrapper
    /// matching the edited one, writes the edited wrapper's value onto that pad at the target
    /// wrapper's ChangeDataLayer, then refreshes that pad's wrappers so the grid shows the new
    /// state.
    /// </summary>
    private void ProcessLayerPropertyChange(
      string wrapperPropertyName,
      PcbLayerSizeAndShapeWrapperBase layerSizeAndShapeWrapper)
    {
      // By default rows match by layer id. In special simple mode the association rule also lets
      // rows of a layer kind that each pad has only once match by kind, even across different
      // layer ids.
      Func<IPcbLayerWrapper, IPcbLayerWrapper, bool> func = (Func<IPcbLayerWrapper, IPcbLayerWrapper, bool>) ((l0, l1) => l0.LayerId == l1.LayerId);
      if (this.IsSpecialLayersAssociationRuleForSimpleModeEnabled())
      {
        IEnumerable<INotifyEnumerator<IPcbPadLayerWrapper>> padLayerWrappers = this.DataObjects.Select<PcbPadDataObject, INotifyEnumerator<IPcbPadLayerWrapper>>((Func<PcbPadDataObject, INotifyEnumerator<IPcbPadLayerWrapper>>) (o => o.LayerSizesAndShapes));
        func = this.GetLayersAssociationRuleForSimpleMode(padLayerWrappers);
      }
      foreach (PcbPadDataObject dataObject in this.DataObjects)
      {
        PcbLayerSizeAndShapeWrapperBase targetWrapper = dataObject.LayerSizesAndShapes?.FirstOrDefault<IPcbPadLayerWrapper>((Func<IPcbPadLayerWrapper, bool>) (l => func((IPcbLayerWrapper) layerSizeAndShapeWrapper, (IPcbLayerWrapper) l))) as PcbLayerSizeAndShapeWrapperBase;
        // False for the pad whose own wrapper was edited, since that wrapper already shows the new
        // value. True for every other pad's matching wrapper, which must be refreshed afterward.
        bool isOtherPadWrapper = (object) layerSizeAndShapeWrapper != (object) targetWrapper;
        if (targetWrapper != (BaseWrapper) null)
        {
          // Writes go to the target wrapper's layer, which can differ from the edited wrapper's
          // layer when matching was by kind. The values are always read from the edited wrapper.
          Basic.TV7_Layer changeDataLayer = targetWrapper.ChangeDataLayer;
          Basic.TV7_Layer tv7Layer = (Basic.TV7_Layer) layerSizeAndShapeWrapper.WrappedObject;
          switch (wrapperPropertyName)
          {
            case "X":
              dataObject.SetXStackSizeOnLayer(changeDataLayer, (int) layerSizeAndShapeWrapper.X);
              break;
            case "Y":
              dataObject.SetYStackSizeOnLayer(changeDataLayer, (int) layerSizeAndShapeWrapper.Y);
              break;
            case "Shape":
              // Shape changes are turned into a TShape plus sub-kind pair by SetShapeByType.
              this.SetShapeByType(layerSizeAndShapeWrapper, dataObject, changeDataLayer);
              break;
            case "CornerRadiusLegacy":
              dataObject.SetCornerRadiusStackSizeOnLayerLegacy(changeDataLayer, layerSizeAndShapeWrapper.CornerRadiusLegacy);
              break;
            case "CornerRadiusValue":
              dataObject.SetCornerRadius(changeDataLayer, (int) layerSizeAndShapeWrapper.CornerRadiusValue);
              break;
            case "CornerRadiusPercentage":
              dataObject.SetCornerRadiusPercent(changeDataLayer, layerSizeAndShapeWrapper.CornerRadiusPercentage);
              break;
            case "CornerRadiusComplexValue":
              // The complex corner value holds either a percent or an absolute value, and only the
              // active one is written.
              if (layerSizeAndShapeWrapper.CornerRadiusComplexValue.UsePercent)
              {
                dataObject.SetCornerRadiusPercent(changeDataLayer, layerSizeAndShapeWrapper.CornerRadiusComplexValue.Percent);
                break;
              }
              dataObject.SetCornerRadius(changeDataLayer, (int) layerSizeAndShapeWrapper.CornerRadiusComplexValue.Value);
              break;
            case "UpperLeftCornerSelected":
              // Toggling a corner also changes the stored shape kind, depending on the wrapper's
              // current shape code; see UpdatePadShapeTypeIfRequired.
              this.UpdatePadShapeTypeIfRequired(layerSizeAndShapeWrapper, dataObject, changeDataLayer, tv7Layer, TRectCorner.eUpperLeft);
              break;
            case "UpperRightCornerSelected":
              this.UpdatePadShapeTypeIfRequired(layerSizeAndShapeWrapper, dataObject, changeDataLayer, tv7Layer, TRectCorner.eUpperRight);
              break;
            case "LowerLeftCornerSelected":
              this.UpdatePadShapeTypeIfRequired(layerSizeAndShapeWrapper, dataObject, changeDataLayer, tv7Layer, TRectCorner.eLowerLeft);
              break;
            case "LowerRightCornerSelected":
              this.UpdatePadShapeTypeIfRequired(layerSizeAndShapeWrapper, dataObject, changeDataLayer, tv7Layer, TRectCorner.eLowerRight);
              break;
            case "XPadOffset":
              dataObject.SetXPadOffsetOnLayer(changeDataLayer, (int) layerSizeAndShapeWrapper.XPadOffset);
              break;
            case "YPadOffset":
              dataObject.SetYPadOffsetOnLayer(changeDataLayer, (int) layerSizeAndShapeWrapper.YPadOffset);
              break;
            case "DonutOuterDiameter":
              dataObject.SetDonutOuterDiameterOnLayer(changeDataLayer, (int) layerSizeAndShapeWrapper.DonutOuterDiameter);
              break;
            case "DonutWidth":
              dataObject.SetDonutWidthOnLayer(changeDataLayer, (int) layerSizeAndShapeWrapper.DonutWidth);
              break;
          }
          // Mask expansion is applied only when both wrappers are expansion wrappers, so a row of
          // a different kind matched by kind is not touched.
          if (layerSizeAndShapeWrapper is PcbExpansionLayerSizeAndShapeWrapper maskExpansionWrapper && targetWrapper is PcbExpansionLayerSizeAndShapeWrapper && wrapperPropertyName == "MaskExpansion")
          {
            dataObject.SetMaskExpansion(changeDataLayer, (int) maskExpansionWrapper.MaskExpansion);
          }
          if (layerSizeAndShapeWrapper is PcbSignalLayerSizeAndShapeWrapper signalSizeAndShapeWrapper && targetWrapper is PcbSignalLayerSizeAndShapeWrapper)
          {
            switch (wrapperPropertyName)
            {
              case "ThermalReliefData":
                dataObject.SetThermalReliefData(changeDataLayer, signalSizeAndShapeWrapper.PcbThermalRelief.ThermalReliefData);
                break;
              case "XPadOffsetAllLayers":
                // The offset change and the mask-layer restructuring are grouped into one atomic
                // update, so they commit together.
                this.BeginAtomicUpdate();
                try { dataObject.XPadOffsetAllLayers = (int) signalSizeAndShapeWrapper.XPadOffsetAllLayers; dataObject.UpdatePadStructureOnMaskLayers(); }
                finally { this.EndAtomicUpdate(); }
                break;
              case "YPadOffsetAllLayers":
                this.BeginAtomicUpdate();
                try { dataObject.YPadOffsetAllLayers = (int) signalSizeAndShapeWrapper.YPadOffsetAllLayers; dataObject.UpdatePadStructureOnMaskLayers(); }
                finally { this.EndAtomicUpdate(); }
                break;
            }
          }
          if (layerSizeAndShapeWrapper is PcbPasteLayerSizeAndShapeWrapper pasteSizeAndShapeWrapper && targetWrapper is PcbPasteLayerSizeAndShapeWrapper)
          {
            switch (wrapperPropertyName)
            {
              case "Enable":
                dataObject.SetEnablePasteLayer(changeDataLayer, pasteSizeAndShapeWrapper.Enable);
                break;
              case "PasteMaskComplexValue":
                // As with corner radius, the paste expansion is written as a percent or as an
                // absolute expansion, depending on UsePercent.
                if (pasteSizeAndShapeWrapper.PasteMaskComplexValue.UsePercent)
                {
                  dataObject.SetPasteMaskExpansionPercent(changeDataLayer, pasteSizeAndShapeWrapper.PasteMaskComplexValue.Percent);
                  break;
                }
                dataObject.SetMaskExpansion(changeDataLayer, (int) pasteSizeAndShapeWrapper.PasteMaskComplexValue.Value);
                break;
              case "FillHole":
                dataObject.SetPasteFillHole(changeDataLayer, pasteSizeAndShapeWrapper.FillHole);
                break;
            }
          }
          if (layerSizeAndShapeWrapper is PcbSolderLayerSizeAndShapeWrapper solderSizeAndShapeWrapper && targetWrapper is PcbSolderLayerSizeAndShapeWrapper)
          {
            switch (wrapperPropertyName)
            {
              case "Tented":
                dataObject.SetTentedSolderLayer(changeDataLayer, solderSizeAndShapeWrapper.Tented);
                break;
              case "FromHoleEdge":
                dataObject.SetSolderFromHoleEdge(changeDataLayer, solderSizeAndShapeWrapper.FromHoleEdge);
                break;
              case "UseSameShapesForTopAndBottom":
                // This setting is stored per pad and not per layer, so changeDataLayer is not
                // passed.
                dataObject.SetUseSameShapesForTopAndBottomSolder(solderSizeAndShapeWrapper.UseSameShapesForTopAndBottom);
                break;
            }
          }
          // Only other pads' wrappers are refreshed; the edited wrapper already reflects the
          // user's input.
          if (isOtherPadWrapper)
          {
            targetWrapper.NotifyPropertiesChanged();
            if (layerSizeAndShapeWrapper.LayerKind == LayerKind.Paste)
            {
              // Paste edits can affect the paired layer, so that wrapper is refreshed too. Its id
              // comes from GetPairLayerId of the edited wrapper's layer.
              uint pairLayerToUpdate = (uint) PcbPadDataObject.GetPairLayerId(tv7Layer.ID);
              (dataObject.LayerSizesAndShapes?.FirstOrDefault<IPcbPadLayerWrapper>((Func<IPcbPadLayerWrapper, bool>) (l => ((IPcbLayerWrapper) l).LayerId == pairLayerToUpdate)) as PcbLayerSizeAndShapeWrapperBase)?.NotifyPropertiesChanged();
            }
            // A thermal relief change refreshes every other signal-layer wrapper of that pad.
            if (wrapperPropertyName == "ThermalReliefData")
            {
              foreach (IPcbPadLayerWrapper pcbPadLayerWrapper in dataObject.LayerSizesAndShapes.Where<IPcbPadLayerWrapper>((Func<IPcbPadLayerWrapper, bool>) (l => l is PcbSignalLayerSizeAndShapeWrapper)))
              {
                if (!object.ReferenceEquals((object) targetWrapper, (object) pcbPadLayerWrapper))
                  ((PcbSignalLayerSizeAndShapeWrapper) pcbPadLayerWrapper).NotifyPropertiesChanged();
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Hole edits run in two phases. For size and width, every pad's hole wrapper is first given
    /// the new value and validated across the whole selection. Then, unless errors were found, each
    /// pad's data object is written inside one atomic update.
    /// </summary>
    private void ProcessHolePropertyChange(
      string wrapperPropertyName,
      PcbHoleSizeAndShapeWrapper holeSizeAndShapeWrapper)
    {
      if (wrapperPropertyName == "HoleSize" || wrapperPropertyName == "HoleWidth")
      {
        // Maps each pad's hole wrapper to its value before the edit, for
        // UpdateValidationByAllSelected. Dictionary.Add throws if two pads return the same wrapper
        // instance.
        Dictionary<PcbHoleSizeAndShapeWrapper, int> oldHoleSizes = new Dictionary<PcbHoleSizeAndShapeWrapper, int>();
        foreach (PcbPadDataObject dataObject in this.DataObjects)
        {
          // The hole wrapper is the row with LayerId 81 that casts to PcbHoleSizeAndShapeWrapper;
          // pads without one are skipped.
          PcbHoleSizeAndShapeWrapper holeWrapper = dataObject.LayerSizesAndShapes?.FirstOrDefault<IPcbPadLayerWrapper>((Func<IPcbPadLayerWrapper, bool>) (l => ((IPcbLayerWrapper) l).LayerId == 81U)) as PcbHoleSizeAndShapeWrapper;
          if (holeWrapper != (BaseWrapper) null)
          {
            int oldValue = 0;
            // For another pad's wrapper, the old value is read from the wrapper and the new value
            // is copied in. For the edited wrapper, which already holds the new value, the old
            // value comes from the pad's stored HoleSize or HoleWidth.
            if ((object) holeSizeAndShapeWrapper != (object) holeWrapper)
            {
              switch (wrapperPropertyName)
              {
                case "HoleSize":
                  oldValue = (int) holeWrapper.HoleSize;
                  holeWrapper.HoleSize = holeSizeAndShapeWrapper.HoleSize;
                  break;
                case "HoleWidth":
                  oldValue = (int) holeWrapper.HoleWidth;
                  holeWrapper.HoleWidth = holeSizeAndShapeWrapper.HoleWidth;
                  break;
              }
            }
            else
            {
              switch (wrapperPropertyName)
              {
                case "HoleSize":
                  oldValue = dataObject.HoleSize;
                  break;
                case "HoleWidth":
                  oldValue = dataObject.HoleWidth;
                  break;
              }
            }
            oldHoleSizes.Add(holeWrapper, oldValue);
          }
        }
        holeSizeAndShapeWrapper.UpdateValidationByAllSelected(oldHoleSizes, wrapperPropertyName);
        // Stop on errors so that no pad is changed; the copied values stay in the other wrappers,
        // where they show the errors.
        if (holeSizeAndShapeWrapper.HasErrors)
          return;
      }
      this.BeginAtomicUpdate();
      try
      {
        foreach (PcbPadDataObject dataObject in this.DataObjects)
        {
          PcbHoleSizeAndShapeWrapper targetWrapper = dataObject.LayerSizesAndShapes?.FirstOrDefault<IPcbPadLayerWrapper>((Func<IPcbPadLayerWrapper, bool>) (l => ((IPcbLayerWrapper) l).LayerId == 81U)) as PcbHoleSizeAndShapeWrapper;
          bool isOtherPadWrapper = (object) holeSizeAndShapeWrapper != (object) targetWrapper;
          if (targetWrapper != (BaseWrapper) null)
          {
            // Each case writes the data object and, for other pads, mirrors the value into their
            // wrapper. The continue statements end that pad's iteration.
            switch (wrapperPropertyName)
            {
              case "Shape":
                // Shape codes 300, 301 and 302 map to round, square and slot holes. Any other code
                // leaves HoleType unchanged but is still copied to the other wrappers.
                switch (holeSizeAndShapeWrapper.Shape)
                {
                  case 300:
                    dataObject.HoleType = TExtendedHoleType.eRoundHole;
                    break;
                  case 301:
                    dataObject.HoleType = TExtendedHoleType.eSquareHole;
                    break;
                  case 302:
                    dataObject.HoleType = TExtendedHoleType.eSlotHole;
                    break;
                }
                if (isOtherPadWrapper)
                  targetWrapper.Shape = holeSizeAndShapeWrapper.Shape;
                // Runs once per pad and after the mirror, so a non-round hole with zero length
                // gets its length seeded from the hole size.
                this.UpdateHoleWidthIfRequired(holeSizeAndShapeWrapper);
                continue;
              case "HoleSize":
                dataObject.HoleSize = (int) holeSizeAndShapeWrapper.HoleSize;
                if (!isOtherPadWrapper)
                  continue;
                targetWrapper.HoleSize = holeSizeAndShapeWrapper.HoleSize;
                continue;
              case "HolePositiveTolerance":
                dataObject.HolePositiveTolerance = (int) holeSizeAndShapeWrapper.HolePositiveTolerance;
                if (!isOtherPadWrapper)
                  continue;
                targetWrapper.HolePositiveTolerance = holeSizeAndShapeWrapper.HolePositiveTolerance;
                continue;
              case "HoleNegativeTolerance":
                dataObject.HoleNegativeTolerance = (int) holeSizeAndShapeWrapper.HoleNegativeTolerance;
                if (!isOtherPadWrapper)
                  continue;
                targetWrapper.HoleNegativeTolerance = holeSizeAndShapeWrapper.HoleNegativeTolerance;
                continue;
              case "HoleWidth":
                dataObject.HoleWidth = (int) holeSizeAndShapeWrapper.HoleWidth;
                if (isOtherPadWrapper)
                  targetWrapper.HoleWidth = holeSizeAndShapeWrapper.HoleWidth;
                this.UpdateHoleWidthIfRequired(holeSizeAndShapeWrapper);
                continue;
              case "HoleRotation":
                dataObject.HoleRotation = holeSizeAndShapeWrapper.HoleRotation;
                if (!isOtherPadWrapper)
                  continue;
                targetWrapper.HoleRotation = holeSizeAndShapeWrapper.HoleRotation;
                continue;
              case "XPadOffsetAllLayers":
                // The mask-layer structure is reset before the offset changes and rebuilt after
                // it, so the masks are derived from the new offset.
                dataObject.ResetPadStructureOnMaskLayers();
                dataObject.XPadOffsetAllLayers = (int) holeSizeAndShapeWrapper.XPadOffsetAllLayers;
                dataObject.UpdatePadStructureOnMaskLayers();
                if (!isOtherPadWrapper)
                  continue;
                targetWrapper.XPadOffsetAllLayers = holeSizeAndShapeWrapper.XPadOffsetAllLayers;
                continue;
              case "YPadOffsetAllLayers":
                dataObject.ResetPadStructureOnMaskLayers();
                dataObject.YPadOffsetAllLayers = (int) holeSizeAndShapeWrapper.YPadOffsetAllLayers;
                dataObject.UpdatePadStructureOnMaskLayers();
                if (!isOtherPadWrapper)
                  continue;
                targetWrapper.YPadOffsetAllLayers = holeSizeAndShapeWrapper.YPadOffsetAllLayers;
                continue;
              case "Plated":
                dataObject.Plated = holeSizeAndShapeWrapper.Plated;
                if (!isOtherPadWrapper)
                  continue;
                targetWrapper.Plated = holeSizeAndShapeWrapper.Plated;
                continue;
              default:
                continue;
            }
          }
        }
      }
      finally
      {
        this.EndAtomicUpdate();
      }
    }

    /// <summary>
    /// When the shape is not round (code 300), the length is 0 and the size is non-zero, the length
    /// is set to the size. Example: switching to slot with size 40 and length 0 gives length 40,
    /// which passes the length &gt;= size check in SetHoleWidth.
    /// </summary>
    private void UpdateHoleWidthIfRequired(PcbHoleSizeAndShapeWrapper wrapper)
    {
      if (wrapper.Shape == 300 || (int) this.HoleWidth != 0 || (int) this.HoleSize == 0)
        return;
      this.HoleWidth = this.HoleSize;
    }

    /// <summary>
    /// Copies one corner flag from the wrapper to the pad on the given layer; other corners are
    /// left as they are.
    /// </summary>
    private void SetCustomShapeCornerSelectedOnLayer(
      PcbLayerSizeAndShapeWrapperBase layerSizeAndShapeWrapper,
      PcbPadDataObject pcbPadDataObject,
      Basic.TV7_Layer dataObjectLayer,
      TRectCorner corner)
    {
      switch (corner)
      {
        case TRectCorner.eLowerLeft:
          pcbPadDataObject.SetCustomShapeLowerLeftCornerSelectedOnLayer(dataObjectLayer, layerSizeAndShapeWrapper.LowerLeftCornerSelected);
          break;
        case TRectCorner.eLowerRight:
          pcbPadDataObject.SetCustomShapeLowerRightCornerSelectedOnLayer(dataObjectLayer, layerSizeAndShapeWrapper.LowerRightCornerSelected);
          break;
        case TRectCorner.eUpperLeft:
          pcbPadDataObject.SetCustomShapeUpperLeftCornerSelectedOnLayer(dataObjectLayer, layerSizeAndShapeWrapper.UpperLeftCornerSelected);
          break;
        case TRectCorner.eUpperRight:
          pcbPadDataObject.SetCustomShapeUpperRightCornerSelectedOnLayer(dataObjectLayer, layerSizeAndShapeWrapper.UpperRightCornerSelected);
          break;
      }
    }

    /// <summary>
    /// Updates the shape kind after a corner toggle. Code 104 keeps a custom corner kind on a
    /// rectangular base, and code 105 switches to a percent round-rect. Otherwise all four corners
    /// selected restores the corners and sets rounded rectangular, and a partial selection uses the
    /// chamfer sub-kind on a rectangular base.
    /// </summary>
    private void UpdatePadShapeTypeIfRequired(
      PcbLayerSizeAndShapeWrapperBase layerSizeAndShapeWrapper,
      PcbPadDataObject pcbPadDataObject,
      Basic.TV7_Layer dataObjectLayer,
      Basic.TV7_Layer layer,
      TRectCorner corner)
    {
      this.BeginAtomicUpdate();
      try
      {
        if (layerSizeAndShapeWrapper.Shape == 104)
        {
          // The sub-kind is set on the edited wrapper's layer, while the corner flag and the shape
          // stack use dataObjectLayer.
          pcbPadDataObject.SetCustomShapeKind(layer, TShapeSubKind.eCustomUpperRight);
          this.SetCustomShapeCornerSelectedOnLayer(layerSizeAndShapeWrapper, pcbPadDataObject, dataObjectLayer, corner);
          pcbPadDataObject.SetShapeStackOnLayer(dataObjectLayer, TShape.RECTANGULAR);
        }
        else if (layerSizeAndShapeWrapper.Shape == 105)
        {
          pcbPadDataObject.SetCustomShapeKind(layer, TShapeSubKind.eRoundRectPercent);
          pcbPadDataObject.SetShapeStackOnLayer(dataObjectLayer, TShape.RECTANGULAR);
        }
        else if (layerSizeAndShapeWrapper.AllCornersAreSelected)
        {
          this.RestoreCustomCorners(pcbPadDataObject, dataObjectLayer);
          if (layerSizeAndShapeWrapper.Shape == 104)
            return;
          pcbPadDataObject.SetShapeStackOnLayer(dataObjectLayer, TShape.eRoundedRectangular);
        }
        else
        {
          pcbPadDataObject.SetCustomShapeKind(layer, TShapeSubKind.eChamferRightTop);
          this.SetCustomShapeCornerSelectedOnLayer(layerSizeAndShapeWrapper, pcbPadDataObject, dataObjectLayer, corner);
          pcbPadDataObject.SetShapeStackOnLayer(dataObjectLayer, TShape.RECTANGULAR);
        }
      }
      finally
      {
        this.EndAtomicUpdate();
      }
    }

    /// <summary>
    /// Converts the wrapper's shape code into stored shape data for one layer, all in one atomic
    /// update. Layer ids 35 to 38 use the paste/solder setter and mask-expansion modes, and every
    /// other layer uses the shape stack.
    /// </summary>
    private void SetShapeByType(
      PcbLayerSizeAndShapeWrapperBase layerSizeAndShapeWrapper,
      PcbPadDataObject pcbPadDataObject,
      Basic.TV7_Layer dataObjectLayer)
    {
      this.BeginAtomicUpdate();
      try
      {
        switch (dataObjectLayer.ID)
        {
          case 35:
          case 36:
          case 37:
          case 38:
            // Codes 201 and 202 both clear the shape; they differ only in the mask-expansion mode,
            // which is from-hole-edge for 201 and tenting for 202.
            if (layerSizeAndShapeWrapper.Shape == 201)
            {
              pcbPadDataObject.SetShapeForPasteAndSolder(dataObjectLayer, TShape.eNoShape, TShapeSubKind.eNone);
              pcbPadDataObject.SetMaskExpansionMode(dataObjectLayer, TMaskExpansionMode.eFromHoleEdge);
              break;
            }
            if (layerSizeAndShapeWrapper.Shape == 202)
            {
              pcbPadDataObject.SetShapeForPasteAndSolder(dataObjectLayer, TShape.eNoShape, TShapeSubKind.eNone);
              pcbPadDataObject.SetMaskExpansionMode(dataObjectLayer, TMaskExpansionMode.eTenting);
              break;
            }
            TShape maskShapeType = PcbLayerSizeAndShapeWrapperBase.GetShapeType(layerSizeAndShapeWrapper.Shape);
            TShapeSubKind maskShapeSubKind = PcbLayerSizeAndShapeWrapperBase.GetShapeSubKind(layerSizeAndShapeWrapper.Shape);
            // A rounded rectangle with some corners deselected is stored as a chamfered rectangle.
            // With all four selected, the corner flags are reset to selected and the rounded
            // rectangle is kept.
            if (maskShapeType == TShape.eRoundedRectangular)
            {
              if (layerSizeAndShapeWrapper.AllCornersAreSelected)
              {
                this.RestoreCustomCorners(pcbPadDataObject, dataObjectLayer);
              }
              else
              {
                maskShapeType = TShape.RECTANGULAR;
                maskShapeSubKind = TShapeSubKind.eChamferRightTop;
              }
            }
            pcbPadDataObject.SetShapeForPasteAndSolder(dataObjectLayer, maskShapeType, maskShapeSubKind);
            break;
          default:
            if (layerSizeAndShapeWrapper.Shape == 104)
            {
              pcbPadDataObject.SetCustomShapeKind(dataObjectLayer, TShapeSubKind.eCustomUpperRight);
              pcbPadDataObject.SetShapeStackOnLayer(dataObjectLayer, TShape.RECTANGULAR);
              break;
            }
            if (layerSizeAndShapeWrapper.Shape == 105)
            {
              pcbPadDataObject.SetCustomShapeKind(dataObjectLayer, TShapeSubKind.eRoundRectPercent);
              pcbPadDataObject.SetShapeStackOnLayer(dataObjectLayer, TShape.RECTANGULAR);
              break;
            }
            // Codes up to 10 go through GetShapeType and GetShapeSubKind. Code 9 gets the same
            // all-corners or chamfer handling as the mask branch. Any other code falls back to a
            // plain rectangle.
            if (layerSizeAndShapeWrapper.Shape <= 10)
            {
              TShape stackShapeType = PcbLayerSizeAndShapeWrapperBase.GetShapeType(layerSizeAndShapeWrapper.Shape);
              TShapeSubKind stackShapeSubKind = PcbLayerSizeAndShapeWrapperBase.GetShapeSubKind(layerSizeAndShapeWrapper.Shape);
              if (layerSizeAndShapeWrapper.Shape == 9)
              {
                if (layerSizeAndShapeWrapper.AllCornersAreSelected)
                {
                  this.RestoreCustomCorners(pcbPadDataObject, dataObjectLayer);
                  stackShapeType = TShape.eRoundedRectangular;
                  stackShapeSubKind = TShapeSubKind.eNone;
                }
                else
                {
                  stackShapeType = TShape.RECTANGULAR;
                  stackShapeSubKind = TShapeSubKind.eChamferRightTop;
                }
              }
              pcbPadDataObject.SetCustomShapeKind(dataObjectLayer, stackShapeSubKind);
              pcbPadDataObject.SetShapeStackOnLayer(dataObjectLayer, stackShapeType);
              break;
            }
            pcbPadDataObject.SetShapeStackOnLayer(dataObjectLayer, TShape.RECTANGULAR);
            break;
        }
      }
      finally
      {
        this.EndAtomicUpdate();
      }
    }

    /// <summary>
    /// Marks all four corners selected so that a shape returning to rounded rectangular does not
    /// keep stale partial-corner flags.
    /// </summary>
    private void RestoreCustomCorners(PcbPadDataObject pcbPadDataObject, Basic.TV7_Layer dataObjectLayer)
    {
      pcbPadDataObject.SetCustomShapeUpperRightCornerSelectedOnLayer(dataObjectLayer, true);
      pcbPadDataObject.SetCustomShapeUpperLeftCornerSelectedOnLayer(dataObjectLayer, true);
      pcbPadDataObject.SetCustomShapeLowerLeftCornerSelectedOnLayer(dataObjectLayer, true);
      pcbPadDataObject.SetCustomShapeLowerRightCornerSelectedOnLayer(dataObjectLayer, true);
    }

    /// <summary>
    /// The base notification runs first. A Mode change also refreshes the grid, because the shown
    /// rows depend on the mode.
    /// </summary>
    protected override void OnPropertyChanged(string propertyName)
    {
      base.OnPropertyChanged(propertyName);
      if (string.Equals(propertyName, "Mode"))
        this.OnPropertyChanged("LayerSizesAndShapes");
      // Skipped while loading, so that bulk property updates during load do not repeatedly discard
      // the visualizer cache.
      if (this.IsLoading || !PcbPadViewModel.padRenderAffectedProperties.Contains(propertyName))
        return;
      this.primitiveData = (PadViaVisualizerData) null;
    }

    /// <summary>
    /// Returns a new wrapper for an external layer object, with name and color from the matching
    /// entry in the display-order layer list and a route-tool-path flag checked against the first
    /// pad's board. Returns null when the layer is not in the list.
    /// </summary>
    protected override PcbLayerWrapper GetPcbLayerWrapper(object externalObject)
    {
      PcbLayerWrapper pcbLayerWrapper = this.GetLayers().Cast<PcbLayerWrapper>().FirstOrDefault<PcbLayerWrapper>((Func<PcbLayerWrapper, bool>) (l => object.Equals(l.WrappedObject, externalObject)));
      bool isRouteToolPath = false;
      RT_PCB.IPCB_Board board = this.DataObjects?.FirstOrDefault<PcbPadDataObject>()?.GetBoard();
      if (board != null && pcbLayerWrapper?.WrappedObject is Basic.TV7_Layer wrappedObject)
        isRouteToolPath = LayerHelper.IsRouteToolPathLayer(wrappedObject, board);
      return pcbLayerWrapper != null ? new PcbLayerWrapper(externalObject, pcbLayerWrapper.LayerName, pcbLayerWrapper.LayerColor, isRouteToolPath) : (PcbLayerWrapper) null;
    }

    /// <summary>
    /// Layer list of the first selected primitive, in display order; null when nothing is selected
    /// or the first object is not a PcbPrimitiveDataObject.
    /// </summary>
    private IEnumerable<object> GetLayers() => ((object) (this.DataObjectsInternal != null ? this.DataObjectsInternal.FirstOrDefault<IDataObject>() : (IDataObject) null) as PcbPrimitiveDataObject)?.GetLayerListInDisplayOrder(true, true, true, true, false, false, false, false, false);

    /// <summary>
    /// The order matters. Old errors and messages are cleared and the old source pad is captured
    /// before base.OnReload, so that afterward the code can tell whether the selection now points
    /// at a different pad.
    /// </summary>
    protected override void OnReload()
    {
      this.holeSizeProperty?.ClearValidationErrors();
      this.holeWidthProperty?.ClearValidationErrors();
      IPCB_Primitive ipcb_Primitive = this.primitiveData?.SourcePrimitive;
      // Reading the property also re-registers the grid for inspection and yields the wrappers to
      // refresh and update below.
      INotifyEnumerator<IPcbPadLayerWrapper> layerSizesAndShapes = this.LayerSizesAndShapes;
      layerSizesAndShapes?.NotifyPropertiesChanged();
      this.notificationMessages.Clear();
      base.OnReload();
      // The visualizer is rebuilt only when the first pad's source pad changed; otherwise the
      // cached data is kept.
      if (this.DataObjects?.FirstOrDefault<PcbPadDataObject>()?.GetSourcePad() != ipcb_Primitive)
      {
        this.primitiveData = (PadViaVisualizerData) null;
        this.OnPropertyChanged("PrimitiveData");
      }
      // Reloaded values can violate size < length without going through a setter, so the pair is
      // checked here. Example: size 60 and length 50 put an error on both rows.
      if (this.GetPropertyEnabled("HoleWidth"))
      {
        SmartNumericValue<int> holeWidth = this.HoleWidth;
        if ((int) this.HoleSize > (int) holeWidth)
        {
          this.holeSizeProperty.AddValidationErrors((IEnumerable<string>) new string[1]
          {
            this.GetHoleSizeValidationMessage(this.HoleSize, holeWidth)
          });
          this.holeWidthProperty.AddValidationErrors((IEnumerable<string>) new string[1]
          {
            this.GetHoleWidthValidationMessage(holeWidth, this.HoleSize)
          });
        }
      }
      if (layerSizesAndShapes != null)
      {
        // Each layer row recomputes its polygon segments after the reload.
        foreach (PcbLayerSizeAndShapeWrapperBase layerWrapper in layerSizesAndShapes.Where<IPcbPadLayerWrapper>((Func<IPcbPadLayerWrapper, bool>) (w => w is PcbLayerSizeAndShapeWrapperBase)).Cast<PcbLayerSizeAndShapeWrapperBase>())
          layerWrapper.ForceUpdatePolySegments();
      }
      if (this.DataObjects == null)
        return;
      // If any selected pad is in pad edit mode, the completion message is built from the first
      // pad only.
      if (this.DataObjects.Any<PcbPadDataObject>((Func<PcbPadDataObject, bool>) (pad => pad.IsInEditPadMode)))
        this.notificationMessages.Add(PcbPadViewModel.GetCompleteEditingMessage(this.DataObjects.First<PcbPadDataObject>()));
    }

    /// <summary>
    /// Replaces the visualizer data with an empty one so that the view stops using the old pad, and
    /// clears hole validation errors. The null checks make this safe to call before Initialize.
    /// </summary>
    public override void ImmediateCleanupExternalObjects()
    {
      this.primitiveData = new PadViaVisualizerData() { SourcePrimitive = (RT_PCB.IPCB_Pad) null };
      this.OnPropertyChanged("PrimitiveData");
      IViewModelProperty holeSizeProperty = this.holeSizeProperty;
      if (holeSizeProperty != null)
        holeSizeProperty.ClearValidationErrors();
      IViewModelProperty holeWidthProperty = this.holeWidthProperty;
      if (holeWidthProperty == null)
        return;
      holeWidthProperty.ClearValidationErrors();
    }

    /// <summary>
    /// Pad layer. The setter also adjusts tenting and test-point values; see SetLayer.
    /// </summary>
    public IBaseWrapper Layer
    {
      get => this.GetLayer();
      set
      {
        if (this.supressLayer)
          return;
        try
        {
          this.supressLayer = true;
          this.SetLayer(value);
        }
        finally
        {
          this.supressLayer = false;
        }
      }
    }

    /// <summary>
    /// With a mixed or missing value it returns the base class's empty-selection entry instead of a
    /// layer wrapper.
    /// </summary>
    private IBaseWrapper GetLayer()
    {
      object propertyValue = this.GetDataObjectPropertyValue("Layer");
      if (propertyValue == null)
        return this.GetEmptySelectionForExternalListProperty("Layer") as IBaseWrapper;
      IBaseWrapper baseWrapper = this.WrapExternalObject(propertyValue, BaseWrapperType.PcbLayer);

      return baseWrapper;
    }

    /// <summary>
    /// Writes the layer and its dependent flags in one atomic update. Tenting on a side is turned
    /// off when the new layer is neither that side nor multi-layer; the four test-point values are
    /// written back with their current readings.
    /// </summary>
    private void SetLayer(IBaseWrapper newValue)
    {
      this.BeginAtomicUpdate();
      try
      {
        this.SetPropertyValueDirect("Layer", newValue.WrappedObject);
        bool isMultiLayer = this.layerHelperService.IsMultiLayer(newValue);
        if (!this.layerHelperService.IsTopLayer(newValue) && !isMultiLayer)
          this.SetPropertyValueDirect("IsTentingTop", (object) false);
        if (!this.layerHelperService.IsBottomLayer(newValue) && !isMultiLayer)
          this.SetPropertyValueDirect("IsTentingBottom", (object) false);
        this.SetPropertyValueDirect("IsFabricationTestPointTop", (object) this.IsFabricationTestPointTop);
        this.SetPropertyValueDirect("IsFabricationTestPointBottom", (object) this.IsFabricationTestPointBottom);
        this.SetPropertyValueDirect("IsAssemblyTestPointTop", (object) this.IsAssemblyTestPointTop);
        this.SetPropertyValueDirect("IsAssemblyTestPointBottom", (object) this.IsAssemblyTestPointBottom);
      }
      finally
      {
        this.EndAtomicUpdate();
      }
      // During placement the active layer follows the pad's layer; this is outside the atomic
      // block.
      if (this.IsPlacing)
        this.SetPropertyValueDirect("ActiveLayer", newValue.WrappedObject);
      this.OnPropertyChanged("Layer");
    }

    /// <summary>
    /// Only Name gets a post-processing converter, the special-symbol converter; every other
    /// property gets null.
    /// </summary>
    public override IPostprocessValueConverter GetPostprocessValueConverter(
      string propertyName)
    {
      return propertyName == "Name" ? (IPostprocessValueConverter) Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters.SpecialSymbolConverter.Default : (IPostprocessValueConverter) null;
    }

    /// <summary>
    /// Simple mode takes the color from the pad's layer; otherwise it uses the color of the active
    /// size-and-shape row.
    /// </summary>
    [Melnotro.Designer.InteractiveProperties.Views.ViewGeneratorIgnore]
    public Color? ActiveBrushOfSizeAndShape => !this.IsSimpleMode ? (this.ActiveSizeAndShape as PcbLayerSizeAndShapeWrapperBase)?.LayerColor : (this.Layer as PcbLayerWrapper)?.LayerColor;

    /// <summary>
    /// The brush depends on the active row, so its notification follows every change of that row.
    /// </summary>
    protected override void OnActiveSizeAndShapeChanged()
    {
      base.OnActiveSizeAndShapeChanged();
      this.OnPropertyChanged("ActiveBrushOfSizeAndShape");
    }

    /// <summary>
    /// The first row of the grid is the default active size-and-shape entry; null when there is no
    /// grid.
    /// </summary>
    protected override IBaseWrapper GetActiveSizeAndShape() => (this.LayerSizesAndShapes != null ? this.LayerSizesAndShapes.FirstOrDefault<IPcbPadLayerWrapper>() : (IPcbPadLayerWrapper) null) as IBaseWrapper;

    protected override string GetLayersPropertyName() => "LayerSizesAndShapes";

    /// <summary>
    /// When all selected pads share a net, the delay is the sum of their propagation delays;
    /// otherwise, and on overflow, the base result is used.
    /// </summary>
    protected override double GetSelectedDelay()
    {
      try
      {
        return !this.AllSelectedObjectHaveSameNet() ? base.GetSelectedDelay() : this.DataObjects.Sum<PcbPadDataObject>((Func<PcbPadDataObject, double>) (x => x.PropagationDelay));
      }
      catch (OverflowException)
      {
        return base.GetSelectedDelay();
      }
    }

    /// <summary>
    /// Same rule for length: PinPackageLength values are summed as int, so a total past
    /// int.MaxValue throws OverflowException and falls back to the base length.
    /// </summary>
    protected override SmartNumericValue<long> GetSelectedLength()
    {
      try
      {
        return this.AllSelectedObjectHaveSameNet() ? (SmartNumericValue<long>) (long) this.DataObjects.Sum<PcbPadDataObject>((Func<PcbPadDataObject, int>) (x => x.PinPackageLength)) : base.GetSelectedLength();
      }
      catch (OverflowException)
      {
        return base.GetSelectedLength();
      }
    }

    /// <summary>
    /// In special simple mode the grid's defined state is computed with the kind-based association
    /// rule; all other cases use the base logic.
    /// </summary>
    protected override void SetValueDefined(IViewModelProperty prop)
    {
      if (prop.Name == "LayerSizesAndShapes" && this.IsSpecialLayersAssociationRuleForSimpleModeEnabled())
        this.SetValueDefinedForLayerSizesAndShapesInSimpleMode(prop);
      else
        base.SetValueDefined(prop);
    }

    /// <summary>
    /// The stored value is unboxed as int, so a selection with no data objects gives null and not
    /// 0.
    /// </summary>
    private SmartNumericValue<int> GetHoleSize() => this.DataObjectsInternal == null ? (SmartNumericValue<int>) null : (SmartNumericValue<int>) (int) this.GetDataObjectPropertyValue("HoleSize");

    /// <summary>
    /// Rejects a size larger than the current length, but only while the length row is enabled.
    /// Equal values pass.
    /// </summary>
    private void SetHoleSize(SmartNumericValue<int> newValue)
    {
      this.holeSizeProperty.ClearValidationErrors();
      SmartNumericValue<int> holeWidth = this.HoleWidth;
      if (this.GetPropertyEnabled("HoleWidth") && (int) newValue > (int) holeWidth)
        throw new ValidationException(this.GetHoleSizeValidationMessage(newValue, holeWidth));
      this.SetDataObjectPropertyValue("HoleSize", (object) newValue);
      this.OnPropertyChanged("HoleSize");
    }

    private SmartNumericValue<int> GetHoleWidth() => this.DataObjectsInternal == null ? (SmartNumericValue<int>) null : (SmartNumericValue<int>) (int) this.GetDataObjectPropertyValue("HoleWidth");

    /// <summary>
    /// Rejects a length smaller than the current size, but only while the size row is enabled. Old
    /// errors are cleared first so that a valid value removes them.
    /// </summary>
    private void SetHoleWidth(SmartNumericValue<int> newValue)
    {
      this.holeWidthProperty.ClearValidationErrors();
      SmartNumericValue<int> holeSize = this.HoleSize;
      if (this.GetPropertyEnabled("HoleSize") && (int) newValue < (int) holeSize)
        throw new ValidationException(this.GetHoleWidthValidationMessage(newValue, holeSize));
      this.SetDataObjectPropertyValue("HoleWidth", (object) newValue);
      this.OnPropertyChanged("HoleWidth");
    }

    private string GetHoleWidthValidationMessage(
      SmartNumericValue<int> newValue,
      SmartNumericValue<int> holeSize)
    {
      return $"Length [{this.ConvertSmartNumericValueToSting(newValue)}] must be more than the Hole Size [{this.ConvertSmartNumericValueToSting(holeSize)}]";
    }

    private string GetHoleSizeValidationMessage(
      SmartNumericValue<int> value,
      SmartNumericValue<int> holeWidth)
    {
      return $"Hole Size [{this.ConvertSmartNumericValueToSting(value)}] must be less than the Length [{this.ConvertSmartNumericValueToSting(holeWidth)}]";
    }

    /// <summary>
    /// Formats a value with the shared converter and the current measurement system, for the
    /// validation messages.
    /// </summary>
    private string ConvertSmartNumericValueToSting(
      SmartNumericValue<int> value)
    {
      return PcbPadViewModel.LengthValueConverter.Convert(value, this.MeasurementSystem).ToString();
    }

    /// <summary>
    /// Display names for the counter-hole feature choices, shared by all instances.
    /// </summary>
    public static Dictionary<PadFeatureType, string> AvailableFeatureTypes { get; } = new Dictionary<PadFeatureType, string>()
    {
      {
        PadFeatureType.None,
        "None"
      },
      {
        PadFeatureType.Counterbore,
        "Counterbore"
      },
      {
        PadFeatureType.Countersink,
        "Countersink"
      }
    };

    /// <summary>
    /// Same seeding rule as UpdateHoleWidthIfRequired, but driven by the HoleType property.
    /// Example: changing to square with size 30 and length 0 sets length 30.
    /// </summary>
    private void UpdateHoleWidthForHoleType(TExtendedHoleType newValue)
    {
      if (newValue == TExtendedHoleType.eRoundHole || (int) this.HoleWidth != 0 || (int) this.HoleSize == 0)
        return;
      this.HoleWidth = this.HoleSize;
    }

    public bool IsModernPadUI => CustomPadPasteMaskHelper.IsCustomPadPasteMaskSupported;

    /// <summary>
    /// True when the selected pads use more than one pad mode. It enumerates DataObjectsInternal
    /// and assumes it is not null.
    /// </summary>
    public bool IsMultiModeView => this.DataObjectsInternal.OfType<PcbPadDataObject>().Select<PcbPadDataObject, TPadMode>((Func<PcbPadDataObject, TPadMode>) (obj => obj.Mode)).Distinct<TPadMode>().Count<TPadMode>() > 1;

    /// <summary>
    /// A null property is always excluded. With mixed modes only the all-layers offset follows
    /// IsModernPadUI; with a single mode, five listed properties do.
    /// </summary>
    public override bool IsAdvancedPropertyExcluded(IViewModelProperty property)
    {
      if (property == null)
        return true;
      if (this.IsMultiModeView)
      {
        if (property.Name == "XPadOffsetAllLayers")
          return this.IsModernPadUI;
      }
      else
      {
        switch (property.Name)
        {
          case "XPadOffsetAllLayers":
          case "IsSelectedMultiLayer":
          case "PasteMaskExpansionMode":
          case "SolderMaskExpansionMode":
          case "SolderMaskExpansionTop":
            return this.IsModernPadUI;
        }
      }
      return false;
    }

    /// <summary>
    /// The all-layers offset and the paste mode are hidden from combined selections whenever custom
    /// pad paste masks are supported.
    /// </summary>
    public override bool IsCombinedSelectionPropertyExcluded(
      IViewModelProperty property)
    {
      if (property == null)
        return true;
      switch (property.Name)
      {
        case "PasteMaskExpansionMode":
        case "XPadOffsetAllLayers":
          return CustomPadPasteMaskHelper.IsCustomPadPasteMaskSupported;
        default:
          return false;
      }
    }

    [Melnotro.Designer.InteractiveProperties.Views.ViewGeneratorIgnore]
    public override bool UseNotificationsPanel => true;

    public override bool HaveNotifications => this.NotificationMessages.Any<IPanelNotificationMessage>();

    public override IEnumerable<IPanelNotificationMessage> NotificationMessages => (IEnumerable<IPanelNotificationMessage>) this.notificationMessages;

    /// <summary>
    /// Only NotificationMessages is summarized across a combined selection.
    /// </summary>
    public override bool IsSummarizableProperty(string propertyName) => string.Equals(propertyName, nameof(NotificationMessages));

    /// <summary>
    /// Builds a new list instead of reusing notificationMessages; it holds at most one completion
    /// message, taken from the first pad.
    /// </summary>
    public override object Summarize(string propertyName, object[] values)
    {
      ObservableCollection<PanelNotificationMessage> collection = new ObservableCollection<PanelNotificationMessage>();
      if (this.DataObjects != null && this.DataObjects.Any<PcbPadDataObject>((Func<PcbPadDataObject, bool>) (arc => arc.IsInEditPadMode)))
        collection.Add(PcbPadViewModel.GetCompleteEditingMessage(this.DataObjects.First<PcbPadDataObject>()));
      return (object) collection;
    }

    /// <summary>
    /// Special simple mode needs custom paste-mask support, the combined Mode reading simple, and
    /// every selected pad actually being in simple mode.
    /// </summary>
    private bool IsSpecialLayersAssociationRuleForSimpleModeEnabled() => CustomPadPasteMaskHelper.IsCustomPadPasteMaskSupported && this.Mode == TPadMode.ePadMode_Simple && this.GetModeIsDefined();

    /// <summary>
    /// False for a null or empty selection; otherwise true only if every pad's mode is simple.
    /// </summary>
    private bool GetModeIsDefined()
    {
      bool allSimpleMode = false;
      if (this.DataObjects != null && this.DataObjects.Any<PcbPadDataObject>())
        allSimpleMode = this.DataObjects.All<PcbPadDataObject>((Func<PcbPadDataObject, bool>) (o => o.Mode == TPadMode.ePadMode_Simple));
      return allSimpleMode;
    }

    /// <summary>
    /// A through-hole pad is chosen at once. Otherwise a pad whose type has both SMD flags replaces
    /// the candidate while the candidate lacks one of them, and any pad replaces a candidate that
    /// has neither. Returns null for a null selection.
    /// </summary>
    private PcbPadDataObject FindPadWithMaxLayersNumberForSimpleMode()
    {
      if (this.DataObjects == null)
        return (PcbPadDataObject) null;
      PcbPadDataObject padWithMaxLayersNumber = (PcbPadDataObject) null;
      SimpleModePadType maxSimpleModePadType = SimpleModePadType.ThPad;
      foreach (PcbPadDataObject dataObject in this.DataObjects)
      {
        SimpleModePadType simpleModePadType = dataObject.GetSimpleModePadType();
        if (simpleModePadType == SimpleModePadType.ThPad)
        {
          padWithMaxLayersNumber = dataObject;
          break;
        }
        if (!maxSimpleModePadType.HasFlag((Enum) SimpleModePadType.SmdTopLayer) || !maxSimpleModePadType.HasFlag((Enum) SimpleModePadType.SmdBottomLayer))
        {
          if (simpleModePadType.HasFlag((Enum) SimpleModePadType.SmdTopLayer) && simpleModePadType.HasFlag((Enum) SimpleModePadType.SmdBottomLayer))
          {
            padWithMaxLayersNumber = dataObject;
            maxSimpleModePadType = simpleModePadType;
          }
          if (!maxSimpleModePadType.HasFlag((Enum) SimpleModePadType.SmdTopLayer) && !maxSimpleModePadType.HasFlag((Enum) SimpleModePadType.SmdBottomLayer))
          {
            padWithMaxLayersNumber = dataObject;
            maxSimpleModePadType = simpleModePadType;
          }
        }
      }
      return padWithMaxLayersNumber;
    }

    /// <summary>
    /// Single selection marks the grid as defined; multi-selection passes an undetermined flag and
    /// lets the collection compare rows with the simple-mode rule.
    /// </summary>
    private void SetValueDefinedForLayerSizesAndShapesInSimpleMode(
      IViewModelProperty prop)
    {
      PcbLayerWrapperCollection<IPcbPadLayerWrapper> pcbLayerWrapperCollection = (PcbLayerWrapperCollection<IPcbPadLayerWrapper>) (object) prop.Value;
      List<IEnumerable<IPcbPadLayerWrapper>> listOfLayers = this.GetPropertyValueWrappers(prop.Name)
        .OfType<IEnumerable<IPcbPadLayerWrapper>>()
        .ToList();
      if (!this.MultiSelectionMode)
        prop.ValueDefined = pcbLayerWrapperCollection.SetDefinedValue(new bool?(true), (IEnumerable<object>) listOfLayers);
      else
        prop.ValueDefined = pcbLayerWrapperCollection.SetDefinedValue(new bool?(), (IEnumerable<object>) listOfLayers, this.GetLayersAssociationRuleForSimpleMode((IEnumerable<IEnumerable<IPcbPadLayerWrapper>>) listOfLayers));
    }

    /// <summary>
    /// Kinds in the returned set are matched by LayerKind alone; all other rows must have equal
    /// LayerId.
    /// </summary>
    private Func<IPcbLayerWrapper, IPcbLayerWrapper, bool> GetLayersAssociationRuleForSimpleMode(
      IEnumerable<IEnumerable<IPcbPadLayerWrapper>> layerSizeAndShapeWrappers)
    {
      HashSet<LayerKind> layerWrapperGroups = this.GetGroupsWithSingleLayerForAllWrappers(layerSizeAndShapeWrappers);
      return (Func<IPcbLayerWrapper, IPcbLayerWrapper, bool>) ((l0, l1) => layerWrapperGroups.Contains(((IPcbPadLayerWrapper) l0).LayerKind) ? ((IPcbPadLayerWrapper) l0).LayerKind == ((IPcbPadLayerWrapper) l1).LayerKind : l0.LayerId == l1.LayerId);
    }

    /// <summary>
    /// Starts with every LayerKind and, for each pad, removes kinds that the pad has more than
    /// once. Example: pad A has one Paste row and pad B has two, so Paste is removed while Solder
    /// stays if each has one.
    /// </summary>
    private HashSet<LayerKind> GetGroupsWithSingleLayerForAllWrappers(
      IEnumerable<IEnumerable<IPcbPadLayerWrapper>> layerSizeAndShapeWrappers)
    {
      return layerSizeAndShapeWrappers.Aggregate<IEnumerable<IPcbPadLayerWrapper>, HashSet<LayerKind>>(new HashSet<LayerKind>(Enum.GetValues(typeof (LayerKind)).Cast<LayerKind>()), (Func<HashSet<LayerKind>, IEnumerable<IPcbPadLayerWrapper>, HashSet<LayerKind>>) ((groupsWithSingleLayer, wrapperLayers) =>
      {
        // Once the set is empty no kind can return, so later pads are skipped.
        if (groupsWithSingleLayer.Count == 0)
          return groupsWithSingleLayer;
        HashSet<LayerKind> layers = new HashSet<LayerKind>(from g in wrapperLayers.GroupBy<IPcbPadLayerWrapper, LayerKind>((Func<IPcbPadLayerWrapper, LayerKind>) (l => l.LayerKind)).Where<IGrouping<LayerKind, IPcbPadLayerWrapper>>((Func<IGrouping<LayerKind, IPcbPadLayerWrapper>, bool>) (g => g.Count<IPcbPadLayerWrapper>() > 1))
                                                             select g.Key);
        groupsWithSingleLayer.ExceptWith((IEnumerable<LayerKind>) layers);
        return groupsWithSingleLayer;
      }));
    }

    [Melnotro.Designer.InteractiveProperties.Views.ViewGeneratorIgnore]
    public override Type DataObjectType => typeof (PcbPadDataObject);

    [Melnotro.Designer.InteractiveProperties.Views.ViewGeneratorIgnore]
    public IEnumerable<PcbPadDataObject> DataObjects
    {
      get => (IEnumerable<PcbPadDataObject>) this.DataObjectsInternal?.Cast<PcbPadDataObject>();
      set
      {
        if (this.DataObjectsInternal == value)
          return;
        this.DataObjectsInternal = (IEnumerable<IDataObject>) value;
        this.OnPropertyChanged(nameof(DataObjects));
      }
    }

    [Melnotro.Designer.InteractiveProperties.Views.ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName => "Pad";

    [Melnotro.Designer.InteractiveProperties.Views.ViewGeneratorIgnore]
    public override string DefaultFocusedPropertyName => "Name";

    /// <summary>
    /// Pad rotation; hidden while placing. The getter gives null when there is no selection.
    /// </summary>
    [DisplayName("Rotation")]
    [ConverterType("SmartNumericDoubleConverter")]
    [Melnotro.Designer.InteractiveProperties.Views.HiddenWhenPlacing]
    public SmartNumericValue<double> Rotation
    {
      get => this.GetRotation();
      set
      {
        if (this.supressRotation)
          return;
        try
        {
          this.supressRotation = true;
          this.SetRotation(value);
        }
        finally
        {
          this.supressRotation = false;
        }
      }
    }

    public bool Plated
    {
      get => this.GetPlated();
      set
      {
        if (this.supressPlated)
          return;
        try
        {
          this.supressPlated = true;
          this.SetPlated(value);
        }
        finally
        {
          this.supressPlated = false;
        }
      }
    }
    /// <summary>
    /// Runs before the guard is taken in HoleType, so the length can be seeded, through its own
    /// validated setter, before the hole type is written.
    /// </summary>
    private void OnHoleTypeChanging(TExtendedHoleType newValue) => this.UpdateHoleWidthForHoleType(newValue);

    [DisplayName("Hole Type")]
    public TExtendedHoleType HoleType
    {
      get => this.GetHoleType();
      set
      {
        if (this.supressHoleType)
          return;
        this.OnHoleTypeChanging(value);
        try
        {
          this.supressHoleType = true;
          this.SetHoleType(value);
        }
        finally
        {
          this.supressHoleType = false;
        }
      }
    }

    [DisplayName("Rotation")]
    [ConverterType("SmartNumericDoubleConverter")]
    public SmartNumericValue<double> HoleRotation
    {
      get => this.GetHoleRotation();
      set
      {
        if (this.supressHoleRotation)
          return;
        try
        {
          this.supressHoleRotation = true;
          this.SetHoleRotation(value);
        }
        finally
        {
          this.supressHoleRotation = false;
        }
      }
    }

    /// <summary>
    /// Pad name; on writes it passes through the special-symbol converter from
    /// GetPostprocessValueConverter.
    /// </summary>
    [EditorAvailable(TObjectId.ePadObject)]
    public string Name
    {
      get => this.GetName();
      set
      {
        if (this.supressName)
          return;
        try
        {
          this.supressName = true;
          this.SetName(value);
        }
        finally
        {
          this.supressName = false;
        }
      }
    }

    [DisplayName("Pin Package Length")]
    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> PinPackageLength
    {
      get => this.GetPinPackageLength();
      set
      {
        if (this.supressPinPackageLength)
          return;
        try
        {
          this.supressPinPackageLength = true;
          this.SetPinPackageLength(value);
        }
        finally
        {
          this.supressPinPackageLength = false;
        }
      }
    }

    /// <summary>
    /// The Range attribute declares 0 to 1000; SetJumperID itself does not check it.
    /// </summary>
    [DisplayName("Jumper ID")]
    [System.ComponentModel.DataAnnotations.Range(0, 1000)]
    public int JumperID
    {
      get => this.GetJumperID();
      set
      {
        if (this.supressJumperID)
          return;
        try
        {
          this.supressJumperID = true;
          this.SetJumperID(value);
        }
        finally
        {
          this.supressJumperID = false;
        }
      }
    }

    public TDaisyChainStyle DaisyChainStyle
    {
      get => this.GetDaisyChainStyle();
      set
      {
        if (this.supressDaisyChainStyle)
          return;
        try
        {
          this.supressDaisyChainStyle = true;
          this.SetDaisyChainStyle(value);
        }
        finally
        {
          this.supressDaisyChainStyle = false;
        }
      }
    }

    /// <summary>
    /// All-layers offsets also feed PadOffsetAllLayersCaption and clear the visualizer cache when
    /// changed.
    /// </summary>
    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> XPadOffsetAllLayers
    {
      get => this.GetXPadOffsetAllLayers();
      set
      {
        if (this.supressXPadOffsetAllLayers)
          return;
        try
        {
          this.supressXPadOffsetAllLayers = true;
          this.SetXPadOffsetAllLayers(value);
        }
        finally
        {
          this.supressXPadOffsetAllLayers = false;
        }
      }
    }

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> YPadOffsetAllLayers
    {
      get => this.GetYPadOffsetAllLayers();
      set
      {
        if (this.supressYPadOffsetAllLayers)
          return;
        try
        {
          this.supressYPadOffsetAllLayers = true;
          this.SetYPadOffsetAllLayers(value);
        }
        finally
        {
          this.supressYPadOffsetAllLayers = false;
        }
      }
    }

    public PadFeatureType TopCounterHoleFeature
    {
      get => this.GetTopCounterHoleFeature();
      set
      {
        if (this.supressTopCounterHoleFeature)
          return;
        try
        {
          this.supressTopCounterHoleFeature = true;
          this.SetTopCounterHoleFeature(value);
        }
        finally
        {
          this.supressTopCounterHoleFeature = false;
        }
      }
    }
    /// <summary>
    /// Validates a new top counter-hole size against every selected pad's hole before the write.
    /// </summary>
    private void OnTopCounterHoleFeatureSizeChanging(SmartNumericValue<int> newValue) => this.CheckCounterHolesSize(TCounterHoleDirection.Top, newValue);

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> TopCounterHoleFeatureSize
    {
      get => this.GetTopCounterHoleFeatureSize();
      set
      {
        if (this.supressTopCounterHoleFeatureSize)
          return;
        // The check runs before the guard, so a ValidationException leaves the flag unset and
        // nothing written.
        this.OnTopCounterHoleFeatureSizeChanging(value);
        try
        {
          this.supressTopCounterHoleFeatureSize = true;
          this.SetTopCounterHoleFeatureSize(value);
        }
        finally
        {
          this.supressTopCounterHoleFeatureSize = false;
        }
      }
    }

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> TopCounterHoleFeatureDepth
    {
      get => this.GetTopCounterHoleFeatureDepth();
      set
      {
        if (this.supressTopCounterHoleFeatureDepth)
          return;
        try
        {
          this.supressTopCounterHoleFeatureDepth = true;
          this.SetTopCounterHoleFeatureDepth(value);
        }
        finally
        {
          this.supressTopCounterHoleFeatureDepth = false;
        }
      }
    }

    [ConverterType("SmartNumericDoubleConverter")]
    public SmartNumericValue<double> TopCounterHoleFeatureAngle
    {
      get => this.GetTopCounterHoleFeatureAngle();
      set
      {
        if (this.supressTopCounterHoleFeatureAngle)
          return;
        try
        {
          this.supressTopCounterHoleFeatureAngle = true;
          this.SetTopCounterHoleFeatureAngle(value);
        }
        finally
        {
          this.supressTopCounterHoleFeatureAngle = false;
        }
      }
    }

    public PadFeatureType BottomCounterHoleFeature
    {
      get => this.GetBottomCounterHoleFeature();
      set
      {
        if (this.supressBottomCounterHoleFeature)
          return;
        try
        {
          this.supressBottomCounterHoleFeature = true;
          this.SetBottomCounterHoleFeature(value);
        }
        finally
        {
          this.supressBottomCounterHoleFeature = false;
        }
      }
    }
    /// <summary>
    /// Bottom-side counterpart of the top size check.
    /// </summary>
    private void OnBottomCounterHoleFeatureSizeChanging(SmartNumericValue<int> newValue) => this.CheckCounterHolesSize(TCounterHoleDirection.Bottom, newValue);

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> BottomCounterHoleFeatureSize
    {
      get => this.GetBottomCounterHoleFeatureSize();
      set
      {
        if (this.supressBottomCounterHoleFeatureSize)
          return;
        this.OnBottomCounterHoleFeatureSizeChanging(value);
        try
        {
          this.supressBottomCounterHoleFeatureSize = true;
          this.SetBottomCounterHoleFeatureSize(value);
        }
        finally
        {
          this.supressBottomCounterHoleFeatureSize = false;
        }
      }
    }

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> BottomCounterHoleFeatureDepth
    {
      get => this.GetBottomCounterHoleFeatureDepth();
      set
      {
        if (this.supressBottomCounterHoleFeatureDepth)
          return;
        try
        {
          this.supressBottomCounterHoleFeatureDepth = true;
          this.SetBottomCounterHoleFeatureDepth(value);
        }
        finally
        {
          this.supressBottomCounterHoleFeatureDepth = false;
        }
      }
    }

    [ConverterType("SmartNumericDoubleConverter")]
    public SmartNumericValue<double> BottomCounterHoleFeatureAngle
    {
      get => this.GetBottomCounterHoleFeatureAngle();
      set
      {
        if (this.supressBottomCounterHoleFeatureAngle)
          return;
        try
        {
          this.supressBottomCounterHoleFeatureAngle = true;
          this.SetBottomCounterHoleFeatureAngle(value);
        }
        finally
        {
          this.supressBottomCounterHoleFeatureAngle = false;
        }
      }
    }

    /// <summary>
    /// Read-only; 0 when nothing is selected.
    /// </summary>
    public int BoardThickness => this.GetBoardThickness();

    private SmartNumericValue<double> GetRotation() => this.DataObjectsInternal == null ? (SmartNumericValue<double>) null : (SmartNumericValue<double>) (double) this.GetDataObjectPropertyValue("Rotation");

    private void SetRotation(SmartNumericValue<double> newValue)
    {
      this.SetDataObjectPropertyValue("Rotation", (object) newValue);
      this.OnPropertyChanged("Rotation");
    }

    /// <summary>
    /// With no data objects this is false and the stored value is not read.
    /// </summary>
    private bool GetPlated() => this.DataObjectsInternal != null && (bool) this.GetDataObjectPropertyValue("Plated");

    private void SetPlated(bool newValue)
    {
      this.SetDataObjectPropertyValue("Plated", (object) newValue);
      this.OnPropertyChanged("Plated");
    }

    /// <summary>
    /// Defaults to a round hole when nothing is selected; otherwise the combined stored value is
    /// unboxed directly.
    /// </summary>
    private TExtendedHoleType GetHoleType() => this.DataObjectsInternal == null ? TExtendedHoleType.eRoundHole : (TExtendedHoleType) this.GetDataObjectPropertyValue("HoleType");

    private void SetHoleType(TExtendedHoleType newValue)
    {
      this.SetDataObjectPropertyValue("HoleType", (object) newValue);
      this.OnPropertyChanged("HoleType");
    }

    private SmartNumericValue<double> GetHoleRotation() => this.DataObjectsInternal == null ? (SmartNumericValue<double>) null : (SmartNumericValue<double>) (double) this.GetDataObjectPropertyValue("HoleRotation");

    private void SetHoleRotation(SmartNumericValue<double> newValue)
    {
      this.SetDataObjectPropertyValue("HoleRotation", (object) newValue);
      this.OnPropertyChanged("HoleRotation");
    }

    private string GetName() => this.DataObjectsInternal == null ? (string) null : (string) this.GetDataObjectPropertyValue("Name");

    private void SetName(string newValue)
    {
      this.SetDataObjectPropertyValue("Name", (object) newValue);
      this.OnPropertyChanged("Name");
    }

    private SmartNumericValue<int> GetPinPackageLength() => this.DataObjectsInternal == null ? (SmartNumericValue<int>) null : (SmartNumericValue<int>) (int) this.GetDataObjectPropertyValue("PinPackageLength");

    private void SetPinPackageLength(SmartNumericValue<int> newValue)
    {
      this.SetDataObjectPropertyValue("PinPackageLength", (object) newValue);
      this.OnPropertyChanged("PinPackageLength");
    }

    private int GetJumperID() => this.DataObjectsInternal == null ? 0 : (int) this.GetDataObjectPropertyValue("JumperID");

    private void SetJumperID(int newValue)
    {
      this.SetDataObjectPropertyValue("JumperID", (object) newValue);
      this.OnPropertyChanged("JumperID");
    }

    /// <summary>
    /// Defaults to no daisy chain when nothing is selected.
    /// </summary>
    private TDaisyChainStyle GetDaisyChainStyle() => this.DataObjectsInternal == null ? TDaisyChainStyle.eDaisyChainNone : (TDaisyChainStyle) this.GetDataObjectPropertyValue("DaisyChainStyle");

    private void SetDaisyChainStyle(TDaisyChainStyle newValue)
    {
      this.SetDataObjectPropertyValue("DaisyChainStyle", (object) newValue);
      this.OnPropertyChanged("DaisyChainStyle");
    }

    private SmartNumericValue<int> GetXPadOffsetAllLayers() => this.DataObjectsInternal == null ? (SmartNumericValue<int>) null : (SmartNumericValue<int>) (int) this.GetDataObjectPropertyValue("XPadOffsetAllLayers");

    private void SetXPadOffsetAllLayers(SmartNumericValue<int> newValue)
    {
      this.SetDataObjectPropertyValue("XPadOffsetAllLayers", (object) newValue);
      this.OnPropertyChanged("XPadOffsetAllLayers");
    }

    private SmartNumericValue<int> GetYPadOffsetAllLayers() => this.DataObjectsInternal == null ? (SmartNumericValue<int>) null : (SmartNumericValue<int>) (int) this.GetDataObjectPropertyValue("YPadOffsetAllLayers");

    private void SetYPadOffsetAllLayers(SmartNumericValue<int> newValue)
    {
      this.SetDataObjectPropertyValue("YPadOffsetAllLayers", (object) newValue);
      this.OnPropertyChanged("YPadOffsetAllLayers");
    }

    /// <summary>
    /// Counter-hole feature getters return None and the size, depth and angle getters return null
    /// when nothing is selected.
    /// </summary>
    private PadFeatureType GetTopCounterHoleFeature() => this.DataObjectsInternal == null ? PadFeatureType.None : (PadFeatureType) this.GetDataObjectPropertyValue("TopCounterHoleFeature");

    private void SetTopCounterHoleFeature(PadFeatureType newValue)
    {
      this.SetDataObjectPropertyValue("TopCounterHoleFeature", (object) newValue);
      this.OnPropertyChanged("TopCounterHoleFeature");
    }

    private SmartNumericValue<int> GetTopCounterHoleFeatureSize() => this.DataObjectsInternal == null ? (SmartNumericValue<int>) null : (SmartNumericValue<int>) (int) this.GetDataObjectPropertyValue("TopCounterHoleFeatureSize");

    private void SetTopCounterHoleFeatureSize(SmartNumericValue<int> newValue)
    {
      this.SetDataObjectPropertyValue("TopCounterHoleFeatureSize", (object) newValue);
      this.OnPropertyChanged("TopCounterHoleFeatureSize");
    }

    private SmartNumericValue<int> GetTopCounterHoleFeatureDepth() => this.DataObjectsInternal == null ? (SmartNumericValue<int>) null : (SmartNumericValue<int>) (int) this.GetDataObjectPropertyValue("TopCounterHoleFeatureDepth");

    private void SetTopCounterHoleFeatureDepth(SmartNumericValue<int> newValue)
    {
      this.SetDataObjectPropertyValue("TopCounterHoleFeatureDepth", (object) newValue);
      this.OnPropertyChanged("TopCounterHoleFeatureDepth");
    }

    private SmartNumericValue<double> GetTopCounterHoleFeatureAngle() => this.DataObjectsInternal == null ? (SmartNumericValue<double>) null : (SmartNumericValue<double>) (double) this.GetDataObjectPropertyValue("TopCounterHoleFeatureAngle");

    private void SetTopCounterHoleFeatureAngle(SmartNumericValue<double> newValue)
    {
      this.SetDataObjectPropertyValue("TopCounterHoleFeatureAngle", (object) newValue);
      this.OnPropertyChanged("TopCounterHoleFeatureAngle");
    }

    private PadFeatureType GetBottomCounterHoleFeature() => this.DataObjectsInternal == null ? PadFeatureType.None : (PadFeatureType) this.GetDataObjectPropertyValue("BottomCounterHoleFeature");

    private void SetBottomCounterHoleFeature(PadFeatureType newValue)
    {
      this.SetDataObjectPropertyValue("BottomCounterHoleFeature", (object) newValue);
      this.OnPropertyChanged("BottomCounterHoleFeature");
    }

    private SmartNumericValue<int> GetBottomCounterHoleFeatureSize() => this.DataObjectsInternal == null ? (SmartNumericValue<int>) null : (SmartNumericValue<int>) (int) this.GetDataObjectPropertyValue("BottomCounterHoleFeatureSize");

    private void SetBottomCounterHoleFeatureSize(SmartNumericValue<int> newValue)
    {
      this.SetDataObjectPropertyValue("BottomCounterHoleFeatureSize", (object) newValue);
      this.OnPropertyChanged("BottomCounterHoleFeatureSize");
    }

    private SmartNumericValue<int> GetBottomCounterHoleFeatureDepth() => this.DataObjectsInternal == null ? (SmartNumericValue<int>) null : (SmartNumericValue<int>) (int) this.GetDataObjectPropertyValue("BottomCounterHoleFeatureDepth");

    private void SetBottomCounterHoleFeatureDepth(SmartNumericValue<int> newValue)
    {
      this.SetDataObjectPropertyValue("BottomCounterHoleFeatureDepth", (object) newValue);
      this.OnPropertyChanged("BottomCounterHoleFeatureDepth");
    }

    private SmartNumericValue<double> GetBottomCounterHoleFeatureAngle() => this.DataObjectsInternal == null ? (SmartNumericValue<double>) null : (SmartNumericValue<double>) (double) this.GetDataObjectPropertyValue("BottomCounterHoleFeatureAngle");

    private void SetBottomCounterHoleFeatureAngle(SmartNumericValue<double> newValue)
    {
      this.SetDataObjectPropertyValue("BottomCounterHoleFeatureAngle", (object) newValue);
      this.OnPropertyChanged("BottomCounterHoleFeatureAngle");
    }

    /// <summary>
    /// Unboxed as int; a selection with no data objects gives 0.
    /// </summary>
    private int GetBoardThickness() => this.DataObjectsInternal == null ? 0 : (int) this.GetDataObjectPropertyValue("BoardThickness");
  }
}
