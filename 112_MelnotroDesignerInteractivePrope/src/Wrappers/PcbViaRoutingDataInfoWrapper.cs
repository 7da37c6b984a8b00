/*
 * Presents a via routing data object for property editing: via and hole sizes, template, end
 * layers, a simplified via type and the electrical layers of its layer stack. Most getters return
 * a default when the wrapped object is missing. Layer lookups fetch the stack from the routing
 * data on each call and release the host objects they open through ComObjectReleaser. Layer
 * navigation comes in two forms: one returns new PcbLayerWrapper objects, the other returns the
 * stack's raw layer objects.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Edp.Classes.Utils;
using Basic;
using PCB;
using RT_PCB;

#nullable disable
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

public class PcbViaRoutingDataInfoWrapper(object containedObject) : BaseExtrernalInterfaceWrapper(containedObject), INotifyObject
{
    private const TLayerConstant DefaultHighLayerConstant = (TLayerConstant)33;

    private const TLayerConstant DefaultLowLayerConstant = (TLayerConstant)2;

    private const TLayerClassID ElectricalLayerClass = (TLayerClassID)3;

    private const TViaType ThroughViaType = (TViaType)1;

    private const TViaType BlindViaType = (TViaType)2;

    private const TViaType BuriedViaType = (TViaType)3;

    private const TViaType MicroViaType = (TViaType)5;

    private const TViaType SkipViaType = (TViaType)6;

    protected IPCB_ViaRoutingDataInfo ViaRoutingData => base.WrappedObject as IPCB_ViaRoutingDataInfo;

    /// <summary>
    /// Falls back to the edit type name when there is no routing data or its title is null.
    /// </summary>
    public string Title => ViaRoutingData?.GetState_Title() ?? EditTypeName;

    public SmartNumericValue<int> ViaSize
    {
        get
        {
            return ViaRoutingData?.GetState_ViaSize() ?? 0;
        }
        set
        {
            // A calculated entry is resolved against the current size before it is computed.
            if (value.IsCalculated)
                value.SetNumericParam((int)ViaSize);
            ViaRoutingData.SetState_ViaSize(((SmartNumericValue<int>)value).Compute());
            NotifyPropertyChanged("ViaSize");
        }
    }

    public SmartNumericValue<int> HoleSize
    {
        get
        {
            return ViaRoutingData?.GetState_HoleSize() ?? 0;
        }
        set
        {
            if (value.IsCalculated)
                value.SetNumericParam((int)HoleSize);
            ViaRoutingData.SetState_HoleSize(((SmartNumericValue<int>)value).Compute());
            NotifyPropertyChanged("HoleSize");
        }
    }

    public PcbPadViaTemplateInterfaceWrapper Template
    {
        get
        {
            // Each read builds a new wrapper, so two reads never give the same object; a host
            // template of another type gives null.
            return ViaRoutingData?.GetState_Template() is not IPCB_PadViaTemplate padViaTemplate ? null : new PcbPadViaTemplateInterfaceWrapper(padViaTemplate);
        }
        // Without routing data, an assignment does nothing.
        set => ViaRoutingData?.SetState_Template(((BaseWrapper)value).WrappedObject as IPCB_PadViaTemplate);
    }

    /// <summary>
    /// Without routing data, the end layers come from fixed layer constants instead.
    /// </summary>
    public TV7_Layer HighLayer => ViaRoutingData?.GetState_HighLayer() ?? ((V7_LayerBase)new V7_Layer(DefaultHighLayerConstant)).Data;

    public TV7_Layer LowLayer => ViaRoutingData?.GetState_LowLayer() ?? ((V7_LayerBase)new V7_Layer(DefaultLowLayerConstant)).Data;

    private PcbLayerWrapper FindNextLayer(
      PcbLayerWrapper layer,
      Func<IPCB_LayerStack, IPCB_LayerObject, IPCB_LayerObject> searchFunc)
    {
        IPCB_LayerStack layerStack = ViaRoutingData?.GetState_LayerStack();
        if (layerStack is null) return null;
        // The stack is released when this block ends, after the neighbour has been wrapped.
        using (ComObjectReleaser comObjectReleaser = new(layerStack)) 
        {
            IPCB_LayerObject layerObject = layerStack.LayerObject(layer.V7Layer);
            // A missing stack, layer, search function or neighbour ends the search with null.
            if (layerObject is null) return null;
            IPCB_LayerObject nextLayerObject = searchFunc?.Invoke(layerStack, layerObject);
            if (nextLayerObject is null) return null;
            // The neighbour is released once its wrapper is built, whether construction succeeds
            // or throws.
            ComObjectReleaser nextComObjectReleaser = new(nextLayerObject);
            try
            {
                return new PcbLayerWrapper(nextLayerObject, layerStack);
            }
            finally
            {
                if (nextComObjectReleaser != null)
                    nextComObjectReleaser.Dispose();
            }
        }
    }

    public PcbLayerWrapper NextLayer(PcbLayerWrapper layer)
    {
        // Steps only through layers of the electrical class, so other layer kinds are skipped.
        return FindNextLayer(layer, (s, o) => s.Next(ElectricalLayerClass, o));
    }

    public PcbLayerWrapper PreviousLayer(PcbLayerWrapper layer)
    {
        return FindNextLayer(layer, (s, o) => s.Previous(ElectricalLayerClass, o));
    }

    public bool IsConnectedToLayer(TV7_Layer layer)
    {
        IPCB_ViaRoutingDataInfo info = ViaRoutingData;
        // With routing data, a layer counts as connected when the via's size on it exceeds the
        // hole size: size 20 against hole 12 connects, while equal sizes do not. Without routing
        // data, ViaType is None, so the last test holds and every layer counts as connected.
        return info is null ? layer.Equals(HighLayer) || layer.Equals(LowLayer) || ViaType != SimpleViaType.Skip :
            info.GetState_ViaSizeOnLayer(layer) > info.GetState_HoleSize();
    }

    public SimpleViaType ViaType
    {
        get
        {
            IPCB_ViaRoutingDataInfo viaRoutingDataInfo = ViaRoutingData;
            if (viaRoutingDataInfo is null) return SimpleViaType.None;
            // Through, blind and buried vias collapse into one Via kind. Micro and skip vias split
            // on whether their drill pair is inverted, and a missing drill pair counts as not
            // inverted.
            switch (viaRoutingDataInfo.GetState_ViaType())
            {
                case ThroughViaType:
                case BlindViaType:
                case BuriedViaType:
                    return SimpleViaType.Via;
                case MicroViaType:
                    IPCB_DrillLayerPairs drillLayerPair1 = viaRoutingDataInfo.GetState_DrillLayerPair();
                    bool? inverted1 = drillLayerPair1 != null ? new bool?(drillLayerPair1.GetState_Inverted()) : new bool?();
                    return !(inverted1.GetValueOrDefault() == true & inverted1.HasValue) ? SimpleViaType.Micro : SimpleViaType.InvertedMicro;
                case SkipViaType:
                    IPCB_DrillLayerPairs drillLayerPair2 = viaRoutingDataInfo.GetState_DrillLayerPair();
                    bool? inverted2 = drillLayerPair2 != null ? new bool?(drillLayerPair2.GetState_Inverted()) : new bool?();
                    return !(inverted2.GetValueOrDefault() == true & inverted2.HasValue) ? SimpleViaType.Skip : SimpleViaType.InvertedSkip;
                default:
                    // Any other host via type maps to None.
                    return SimpleViaType.None;
            }
        }
    }

    public IEnumerable<PcbLayerWrapper> AvailableElectricalLayers
    {
        get
        {
            IPCB_LayerStack layerStack = ViaRoutingData?.GetState_LayerStack();
            List<PcbLayerWrapper> list = new List<PcbLayerWrapper>();
            // Without a stack the result is an empty list rather than null.
            if (layerStack is null) 
                return list;
            using (ComObjectReleaser comObjectReleaser1 = new(layerStack)) 
            {
                IEnumerable<IPCB_LayerObject> electricalLayers = this.GetElectricalLayers(layerStack);
                List<PcbLayerWrapper> allLayers = list;
                foreach (IPCB_LayerObject layerObject in electricalLayers)
                {
                    // Each layer object is released right after its wrapper is made, and the stack
                    // is released after the loop.
                    ComObjectReleaser comObjectReleaser2 = new(layerObject);
                    try
                    {
                        allLayers.Add(new PcbLayerWrapper(layerObject, layerStack));
                    }
                    finally
                    {
                        if (comObjectReleaser2 != null)
                            comObjectReleaser2.Dispose();
                    }
                }
            }
            return list;
        }
    }

    private IEnumerable<IPCB_LayerObject> GetElectricalLayers(IPCB_LayerStack layerStack)
    {
        List<IPCB_LayerObject> layerObjectList = new List<IPCB_LayerObject>();
        IPCB_LayerObject highObject = layerStack.LayerObject(this.ViaRoutingData.GetState_HighLayer());
        IPCB_LayerObject lowObject = layerStack.LayerObject(this.ViaRoutingData.GetState_LowLayer());
        IPCB_LayerObjectIterator iterator;
        // If either end layer is missing from the stack, every electrical layer is listed;
        // otherwise only those from the low to the high layer are listed.
        if (highObject is null || lowObject is null)
        {
            iterator = layerStack.Iterator(ElectricalLayerClass);
        }
        else 
        {
            iterator = layerStack.Iterator(ElectricalLayerClass, lowObject, highObject);
        }
        using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser(iterator))
        {
            // The iterator starts before the first layer, so each Next call both advances and
            // reports whether a layer remains.
            iterator.SetBeforeFirst();
            while (iterator.Next())
                layerObjectList.Add(iterator.LayerObject());
        }
        return layerObjectList;
    }

    // The routing preview walks the via's layers as the host's layer objects of its layer stack.
    public IPCB_LayerStack LayerStack => ViaRoutingData?.GetState_LayerStack();

    /// <summary>
    /// These layer objects are returned without being released here, and an absent stack gives an
    /// empty list.
    /// </summary>
    public IEnumerable<IPCB_LayerObject> GetElectricalLayers() =>
        LayerStack is { } layerStack ? GetElectricalLayers(layerStack) : new List<IPCB_LayerObject>();

    /// <summary>
    /// Raw-object counterparts of the wrapper-based navigation; they return null when there is no
    /// stack.
    /// </summary>
    public IPCB_LayerObject NextLayer(IPCB_LayerObject layer) => LayerStack?.Next(ElectricalLayerClass, layer);

    public IPCB_LayerObject PreviousLayer(IPCB_LayerObject layer) => LayerStack?.Previous(ElectricalLayerClass, layer);

    /// <summary>
    /// Only these five properties are raised; the layer lists and end layers are not included.
    /// </summary>
    public void NotifyPropertiesChanged()
    {
        NotifyPropertyChanged("Title");
        NotifyPropertyChanged("ViaSize");
        NotifyPropertyChanged("HoleSize");
        NotifyPropertyChanged("Template");
        NotifyPropertyChanged("ViaType");
    }
}
