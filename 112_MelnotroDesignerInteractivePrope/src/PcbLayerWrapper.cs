/*
 * Adapts a PCB layer object for layer lists and selectors. Its display data (name, colour, stack
 * position and route-tool-path flag) is fixed when the object is built. Layer-kind questions are
 * delegated to a V7_Layer, which is created only when the wrapped object is a TV7_Layer. The
 * stack-based constructor works out every display value from the layer and its stack. It then
 * passes them down the chained constructors into the five-argument one.
 */
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using PCB;

using RT_PCB;

using Melnotro.Edp.Interfaces;
using Melnotro.Edp.Classes;

using Basic;

using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class PcbLayerWrapper : BaseWrapper, ILayerDescriptor, ILayerSelectorItem
{
    /// <summary>
    /// Null when the wrapped object is not a TV7_Layer, or for the empty-value instance. In that
    /// case every Is* property reports false.
    /// </summary>
    private readonly V7_Layer layerV7;
    private SolidColorBrush colorBrush;

    public PcbLayerWrapper(object wrappedObject) : base(wrappedObject)
    {
        if (wrappedObject is TV7_Layer layer)
        {
            layerV7 = new V7_Layer(layer);
        }
    }

    public PcbLayerWrapper(string emptyValue) : base(emptyValue)
    {
    }

    /// <summary>
    /// Uses the default colour, no route-tool-path flag and layer number 0.
    /// </summary>
    public PcbLayerWrapper(object wrappedObject, string layerName)
        : this(wrappedObject, layerName, default, false)
    {
    }

    public PcbLayerWrapper(object wrappedObject, string layerName, Color layerColor, bool isRouteToolPathLayer)
        : this(wrappedObject, layerName, layerColor, isRouteToolPathLayer, 0) { }

    public PcbLayerWrapper(object wrappedObject, string layerName, Color layerColor, bool isRouteToolPathLayer, int layerNumber)
        : base(wrappedObject)
    {
        LayerName = layerName;
        LayerColor = layerColor;
        IsRouteToolPathLayer = isRouteToolPathLayer;
        LayerNumber = layerNumber;

        if (wrappedObject is TV7_Layer layer)
        {
            layerV7 = new V7_Layer(layer);
        }
    }

    /// <summary>
    /// The layer's ID supplies the wrapped object, its colour and the route-tool-path test. The
    /// stack supplies the board for that test and the layer's position for LayerNumber.
    /// </summary>
    public PcbLayerWrapper(IPCB_LayerObject layer, IPCB_LayerStack layerStack) : this((object)layer.V7_LayerID(),
        layer.GetState_LayerName(), ColorUtils.PcbColorToColor(layer.V7_LayerID().LayerColor()),
        LayerHelper.IsRouteToolPathLayer(layer.V7_LayerID(), layerStack.Board()), layerStack.LayerNumberInStack(layer))
    {
    }

    public string LayerName { get; }
    public Color LayerColor { get; }
    public bool IsRouteToolPathLayer { get; set; }
    public int LayerNumber { get; }
    public bool IsDielectric => layerV7?.IsDielectricLayer() ?? false;
    public bool IsSignal => layerV7?.IsSignalLayer() ?? false;
    public bool IsInternalPlane => layerV7?.IsInternalPlaneLayer() ?? false;
    public bool IsPaste => layerV7?.IsPasteMaskLayer() ?? false;
    public bool IsSolder => layerV7?.IsSolderMaskLayer() ?? false;
    public bool IsOverlayLayer => layerV7?.IsOverlayLayer() ?? false;
    public bool IsBackGroundLayer => layerV7?.IsBackGroundLayer() ?? false;
    public bool IsKeepOutLayer => layerV7?.IsKeepOutLayer() ?? false;
    public bool IsMultiLayer => layerV7?.IsMultiLayer() ?? false;
    public bool IsDrillGuide => layerV7?.IsDrillGuide() ?? false;
    public bool IsDrillDrawing => layerV7?.IsDrillDrawing() ?? false;
    public bool IsPadHoleLayer => layerV7?.IsPadHoleLayer() ?? false;
    public bool IsViaHoleLayer => layerV7?.IsViaHoleLayer() ?? false;
    public bool IsMechanical => layerV7?.IsMechanicalLayer() ?? false;
    public TV7_Layer V7Layer => (TV7_Layer) WrappedObject!;

    public override string ToString()
    {
        // Instances built with the empty-value constructor have no wrapped object, so they show
        // the placeholder text instead of a layer name.
        if (WrappedObject == null)
        {
            return EmptyValue;
        }
        
        return LayerName;
    }
    
    public override int GetHashCode()
    {
        // Hashing by layer ID makes two wrappers of the same layer hash alike. Wrappers with no
        // object all hash to 0.
        return WrappedObject == null ? 0.GetHashCode() : ((TV7_Layer) WrappedObject).ID.GetHashCode();
    }

    /// <summary>
    /// The brush is created on first read and then reused. LayerColor has no setter, so the cached
    /// brush cannot go out of step with it.
    /// </summary>
    public System.Windows.Media.Brush Color => colorBrush ?? (colorBrush = new SolidColorBrush(LayerColor));
}
