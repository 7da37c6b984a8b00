using System;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls
{
    /// <summary>
    /// One row of the via stack drawing: a layer with the via part drawn beside it and the row's height.
    /// </summary>
    public class DrawingLayerData
    {
        public DrawingLayerData(PcbLayerWrapper layer, Tuple<ViaSideDrawnPart, double> drawnPart)
        {
            Layer = layer;
            DrawnPart = drawnPart?.Item1 ?? ViaSideDrawnPart.None;
            Height = drawnPart?.Item2 ?? 0.0;
        }

        public DrawingLayerData(IPCB_LayerObject layer, Tuple<ViaSideDrawnPart, double> drawnPart, IPCB_LayerStack layerStack)
            : this(new PcbLayerWrapper(layer, layerStack), drawnPart)
        {
        }

        public PcbLayerWrapper Layer { get; }

        public ViaSideDrawnPart DrawnPart { get; }

        public double Height { get; }

        public int LayerNumber => Layer.LayerNumber;

        public string LayerName => Layer.LayerName;
    }
}
