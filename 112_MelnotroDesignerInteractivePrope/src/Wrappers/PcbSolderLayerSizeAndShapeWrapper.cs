/*
 * Adds solder mask settings to the expansion layer wrapper: tenting, expansion from the hole edge,
 * shared top and bottom shapes, and whether the layer has its own mask shape. SolderWrapperState
 * reads these values from the data object once. The constructor and UpdateState apply that state,
 * and each setter changes its local field and raises notices. Every flag has an IsDefined partner
 * that SetDefinedValue sets across a multi-selection, and IsDefinedValue combines three of them
 * with the base class's own result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using PCB;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Edp.Classes.Utils;
using Basic;
using RT_PCB;

#nullable disable
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

public class PcbSolderLayerSizeAndShapeWrapper : PcbExpansionLayerSizeAndShapeWrapper
{
    private bool tented;

    /// <summary>
    /// The IsDefined flags start true, so a wrapper counts as defined until SetDefinedValue says
    /// otherwise.
    /// </summary>
    private bool isDefinedTented = true;

    private bool fromHoleEdge;

    private bool isDefinedFromHoleEdge = true;

    private bool useSameShapesForTopAndBottom;

    private bool isDefinedUseSameShapesForTopAndBottom = true;

    private bool isCustomMask;

    private bool isDefinedIsCustomMask = true;

    internal PcbSolderLayerSizeAndShapeWrapper(
      TV7_Layer wrappedLayer,
      IMeasurementSystemProvider pcbDataObject,
      PcbSolderLayerSizeAndShapeWrapper.SolderWrapperState state,
      IOutlineVerticesUpdateService outlineVerticesUpdateService,
      ISettingsService settingsService,
      TV7_Layer changeDataLayer)
      : base(wrappedLayer, pcbDataObject, (PcbExpansionLayerSizeAndShapeWrapper.ExpansionWrapperState) state, outlineVerticesUpdateService, settingsService, changeDataLayer)
    {
      // Runs after the base constructor has already taken the same state object, cast down to its
      // expansion type, so only the solder fields remain to copy.
      this.ApplyStateSolder(state);
    }

    private void ApplyStateSolder(PcbSolderLayerSizeAndShapeWrapper.SolderWrapperState state)
    {
      this.tented = state.Tented;
      this.fromHoleEdge = state.FromHoleEdge;
      this.useSameShapesForTopAndBottom = state.UseSameShapesForTopAndBottom;
      this.isCustomMask = state.IsCustomMask;
    }

    public override LayerKind LayerKind => LayerKind.Solder;

    public bool Tented
    {
      get => this.tented;
      set
      {
        this.tented = value;
        this.NotifyPropertyChanged("Tented", true);
        this.NotifyPropertyChanged("CanEditCustomMask");
      }
    }

    public bool IsDefinedTented
    {
      get => this.isDefinedTented;
      set
      {
        this.isDefinedTented = value;
        this.NotifyPropertyChanged("IsDefinedTented");
      }
    }

    public bool FromHoleEdge
    {
      get => this.fromHoleEdge;
      set
      {
        this.fromHoleEdge = value;
        this.NotifyPropertyChanged("FromHoleEdge", true);
      }
    }

    public bool IsDefinedFromHoleEdge
    {
      get => this.isDefinedFromHoleEdge;
      set
      {
        this.isDefinedFromHoleEdge = value;
        this.NotifyPropertyChanged("IsDefinedFromHoleEdge");
      }
    }

    public bool UseSameShapesForTopAndBottom
    {
      get => this.useSameShapesForTopAndBottom;
      set
      {
        this.useSameShapesForTopAndBottom = value;
        this.NotifyPropertyChanged("UseSameShapesForTopAndBottom", true);
        // IsEnabled is raised because its value for layer 38 depends on this flag.
        this.NotifyPropertyChanged("IsEnabled");
      }
    }

    public bool IsDefinedUseSameShapesForTopAndBottom
    {
      get => this.isDefinedUseSameShapesForTopAndBottom;
      set
      {
        this.isDefinedUseSameShapesForTopAndBottom = value;
        this.NotifyPropertyChanged("IsDefinedUseSameShapesForTopAndBottom");
        this.NotifyPropertyChanged("IsEnabled");
      }
    }

    public override bool IsEnabled
    {
      get
      {
        // Only the layer with id 38 gets the extra rule: it is disabled while shared top and
        // bottom shapes are on, or while that flag's IsDefined partner is false. Every other layer
        // uses the base result.
        return this.LayerId != 38 ? base.IsEnabled : base.IsEnabled && !this.UseSameShapesForTopAndBottom && this.IsDefinedUseSameShapesForTopAndBottom;
      }
      set => base.IsEnabled = value;
    }

    /// <summary>
    /// Gives the base enabled state without the shared-shape rule above.
    /// </summary>
    public bool IsEnabledForTentedExclusively => base.IsEnabled;

    /// <summary>
    /// Read-only here; it changes only when a new state is applied.
    /// </summary>
    public bool IsCustomMask => this.isCustomMask;

    public bool IsDefinedIsCustomMask
    {
      get => this.isDefinedIsCustomMask;
      set
      {
        this.isDefinedIsCustomMask = value;
        this.NotifyPropertyChanged("IsDefinedIsCustomMask");
      }
    }

    protected override void UpdateState()
    {
      PcbSolderLayerSizeAndShapeWrapper.SolderWrapperState state = new PcbSolderLayerSizeAndShapeWrapper.SolderWrapperState((string) null, this.WrappedLayer, this.DataObject);
      this.ApplyStateBase((PcbSizeAndShapeWrapper.WrapperState) state);
      // Base, expansion and then solder parts are applied from one fresh snapshot of the current
      // layer and data object.
      this.ApplyStateExpansion((PcbExpansionLayerSizeAndShapeWrapper.ExpansionWrapperState) state);
      this.ApplyStateSolder(state);
    }

    protected override void NotifyAllPropertiesChanged()
    {
      base.NotifyAllPropertiesChanged();
      this.NotifyPropertyChanged("Tented");
      this.NotifyPropertyChanged("FromHoleEdge");
      this.NotifyPropertyChanged("UseSameShapesForTopAndBottom");
      this.NotifyPropertyChanged("IsEnabled");
      // The IsDefined flags and IsEnabledForTentedExclusively are not raised here.
      this.NotifyPropertyChanged("IsCustomMask");
    }

    public override bool IsDefinedValue
    {
      get
      {
        // IsDefinedIsCustomMask is not part of this result.
        return base.IsDefinedValue && this.IsDefinedTented && this.IsDefinedFromHoleEdge && this.IsDefinedUseSameShapesForTopAndBottom;
      }
    }

    public override bool SetDefinedValue(bool? definedValue, IEnumerable<object> wrappers)
    {
      // Only solder wrappers in the selection take part; all other kinds are dropped before the
      // base class sees the list.
      List<PcbSolderLayerSizeAndShapeWrapper> list = wrappers.OfType<PcbSolderLayerSizeAndShapeWrapper>().ToList<PcbSolderLayerSizeAndShapeWrapper>();
      base.SetDefinedValue(definedValue, (IEnumerable<object>) list);
      // A non-null definedValue forces every flag to that value; with null, each flag is worked
      // out from the list by GetDefinedValue over that property.
      bool tentedDefined = definedValue ?? base.GetDefinedValue<PcbSolderLayerSizeAndShapeWrapper, bool>(list, p => p.Tented);
      bool fromHoleEdgeDefined = definedValue ?? base.GetDefinedValue<PcbSolderLayerSizeAndShapeWrapper, bool>(list, p => p.FromHoleEdge);
      bool useSameShapesDefined = definedValue ?? base.GetDefinedValue<PcbSolderLayerSizeAndShapeWrapper, bool>(list, p => p.UseSameShapesForTopAndBottom);
      bool customMaskDefined = definedValue ?? base.GetDefinedValue<PcbSolderLayerSizeAndShapeWrapper, bool>(list, p => p.IsCustomMask);
      foreach (PcbSolderLayerSizeAndShapeWrapper solderWrapper in list)
      {
        solderWrapper.IsDefinedTented = tentedDefined;
        solderWrapper.IsDefinedFromHoleEdge = fromHoleEdgeDefined;
        solderWrapper.IsDefinedUseSameShapesForTopAndBottom = useSameShapesDefined;
        solderWrapper.IsDefinedIsCustomMask = customMaskDefined;
      }
      // Reports this wrapper's own combined state, which reflects the loop only if this wrapper
      // was in the list.
      return this.IsDefinedValue;
    }

    public class SolderWrapperState : PcbExpansionLayerSizeAndShapeWrapper.ExpansionWrapperState
    {
      public SolderWrapperState(
        string layerName,
        TV7_Layer layer,
        IPcbLayerSizeAndShapeDataObject pcbDataObject)
        : base(layerName, layer, pcbDataObject)
      {
        this.Tented = pcbDataObject.GetTentedSolderLayer(layer);
        this.FromHoleEdge = pcbDataObject.GetSolderFromHoleEdge(layer);
        // Shared shapes need both the global setting and no stack shape on this layer, so they can
        // never be true together with IsCustomMask below.
        this.UseSameShapesForTopAndBottom = pcbDataObject.GetUseSameShapesForTopAndBottomSolder() && pcbDataObject.GetStackShapeOnLayer(layer) == TShape.eNoShape;
        if (this.UseSameShapesForTopAndBottom)
        {
          if (pcbDataObject.GetMode() == TPadMode.ePadMode_Simple)
          {
            SimpleModePadType simpleModePadType = pcbDataObject.GetSimpleModePadType();
            // In simple pad mode the flag survives only for pad type 0, or for a type carrying
            // both the SMD top and SMD bottom flags. For example, a type with only SmdTopLayer
            // turns it off.
            this.UseSameShapesForTopAndBottom = (int) simpleModePadType == 0 || simpleModePadType.HasFlag((Enum) SimpleModePadType.SmdTopLayer) && simpleModePadType.HasFlag((Enum) SimpleModePadType.SmdBottomLayer);
          }
        }
        this.IsCustomMask = pcbDataObject.GetStackShapeOnLayer(layer) != TShape.eNoShape;
      }

      public bool Tented { get; set; }

      public bool FromHoleEdge { get; set; }

      public bool UseSameShapesForTopAndBottom { get; set; }

      public bool IsCustomMask { get; set; }
    }
}
