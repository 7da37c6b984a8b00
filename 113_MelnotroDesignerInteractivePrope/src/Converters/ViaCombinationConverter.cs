/*
 * Turns a sequence of via routing spans into a per-layer list of drawing data, one entry per
 * electrical layer. GetLayerData walks the layers of every span in order, always emitting the
 * layer before the current one, because that layer's drawn part depends on the via type below it
 * and on whether the via connects there. Each part and its number come from drawnPartLookup, keyed
 * on the via type above, the via type below and how the via meets the layer. Thru stands for the
 * board outside the stack, and the layers just before the first and after the last get an empty
 * part.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;
using System.Windows;
using System.Windows.Data;
using PcbLayerWrapper = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.PcbLayerWrapper;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters
{
  /// <summary>
  /// One-way converter: ConvertBack produces no value, so only source-to-target binding works.
  /// </summary>
  public class ViaCombinationConverter : IValueConverter
  {
    /// <summary>
    /// How the via meets a layer. Ending marks the first layer of a span, where the span starts or
    /// one span meets another. Pass and Connect mark inner layers, depending on whether the via
    /// connects to that layer.
    /// </summary>
    private enum LayerConnect
    {
      Ending,
      Pass,
      Connect
    }


    /// <summary>
    /// Maps (via type above, via type below, connection) to a drawn part and the number paired with
    /// it. Pass and Connect keys exist only for two equal types, because inside a span the type
    /// above is set to that span's own type. Any key missing here falls back to None with 0.0.
    /// </summary>
    private readonly Dictionary<Tuple<SimpleViaType, SimpleViaType, LayerConnect>, Tuple<ViaSideDrawnPart, double>>
      drawnPartLookup;

    public ViaCombinationConverter()
    {
      drawnPartLookup = new Dictionary<Tuple<SimpleViaType, SimpleViaType, LayerConnect>,
        Tuple<ViaSideDrawnPart, double>>
      {
        {Tuple.Create(SimpleViaType.Thru, SimpleViaType.Blind, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.ViaStart, 44.0)},
        {Tuple.Create(SimpleViaType.Blind, SimpleViaType.Thru, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.ViaStop, 44.0)},
        {Tuple.Create(SimpleViaType.Blind, SimpleViaType.Blind, LayerConnect.Pass), Tuple.Create(ViaSideDrawnPart.ViaPass, 36.0)},
        {Tuple.Create(SimpleViaType.Blind, SimpleViaType.Blind, LayerConnect.Connect), Tuple.Create(ViaSideDrawnPart.ViaConnect, 34.0)},
        {Tuple.Create(SimpleViaType.Blind, SimpleViaType.Blind, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.ViaToVia, 44.0)},
        {Tuple.Create(SimpleViaType.Blind, SimpleViaType.MicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.ViaToMicroVia, 44.0)},
        {Tuple.Create(SimpleViaType.Blind, SimpleViaType.SkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.ViaToSkipVia, 44.0)},
        {Tuple.Create(SimpleViaType.Blind, SimpleViaType.ImSkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.ViaToInvertedSkip, 44.0)},
        {Tuple.Create(SimpleViaType.Blind, SimpleViaType.ImMicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.ViaToInvertedMicroVia, 44.0)},
        {Tuple.Create(SimpleViaType.Thru, SimpleViaType.MicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.MicroViaStart, 44.0)},
        {Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.Thru, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.MicroViaStop, 34.0)},
        {Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.MicroVia, LayerConnect.Pass), Tuple.Create(ViaSideDrawnPart.MicroViaPass, 36.0)},
        {Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.MicroVia, LayerConnect.Connect), Tuple.Create(ViaSideDrawnPart.MicroViaConnect, 34.0)},
        {Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.Blind, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.MicroViaToVia, 44.0)},
        {Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.MicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.MicroViaToMicroVia, 44.0)},
        {Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.SkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.MicroViaToSkipVia, 44.0)},
        {Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.ImSkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.MicroViaToInvertedSkip, 34.0)},
        {Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.ImMicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.MicroViaToInvertedMicroVia, 34.0)},
        {Tuple.Create(SimpleViaType.Thru, SimpleViaType.SkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.SkipViaStart, 44.0)},
        {Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.Thru, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.SkipViaStop, 34.0)},
        {Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.SkipVia, LayerConnect.Pass), Tuple.Create(ViaSideDrawnPart.SkipViaPass, 36.0)},
        {Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.SkipVia, LayerConnect.Connect), Tuple.Create(ViaSideDrawnPart.SkipViaConnect, 34.0)},
        {Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.Blind, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.SkipViaToVia, 44.0)},
        {Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.MicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.SkipViaToMicroVia, 44.0)},
        {Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.SkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.SkipViaToSkipVia, 44.0)},
        {Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.ImSkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.SkipViaToInvertedSkip, 34.0)},
        {Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.ImMicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.SkipViaToInvertedMicroVia, 34.0)},
        {Tuple.Create(SimpleViaType.Thru, SimpleViaType.ImSkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaStart, 34.0)},
        {Tuple.Create(SimpleViaType.ImSkipVia, SimpleViaType.Thru, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaStop, 44.0)},
        {Tuple.Create(SimpleViaType.ImSkipVia, SimpleViaType.ImSkipVia, LayerConnect.Pass), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaPass, 36.0)},
        {Tuple.Create(SimpleViaType.ImSkipVia, SimpleViaType.ImSkipVia, LayerConnect.Connect), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaConnect, 34.0)},
        {Tuple.Create(SimpleViaType.ImSkipVia, SimpleViaType.Blind, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaToVia, 44.0)},
        {Tuple.Create(SimpleViaType.ImSkipVia, SimpleViaType.MicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaToMicroVia, 44.0)},
        {Tuple.Create(SimpleViaType.ImSkipVia, SimpleViaType.SkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaToSkipVia, 44.0)},
        {Tuple.Create(SimpleViaType.ImSkipVia, SimpleViaType.ImSkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaToInvertedSkipVia, 44.0)},
        {Tuple.Create(SimpleViaType.ImSkipVia, SimpleViaType.ImMicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaToInvertedMicroVia, 44.0)},
        {Tuple.Create(SimpleViaType.Thru, SimpleViaType.ImMicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaStart, 34.0)},
        {Tuple.Create(SimpleViaType.ImMicroVia, SimpleViaType.Thru, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaStop, 44.0)},
        {Tuple.Create(SimpleViaType.ImMicroVia, SimpleViaType.ImMicroVia, LayerConnect.Pass), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaPass, 36.0)},
        {Tuple.Create(SimpleViaType.ImMicroVia, SimpleViaType.ImMicroVia, LayerConnect.Connect), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaConnect, 34.0)},
        {Tuple.Create(SimpleViaType.ImMicroVia, SimpleViaType.Blind, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaToVia, 44.0)},
        {Tuple.Create(SimpleViaType.ImMicroVia, SimpleViaType.MicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaToMicroVia, 44.0)},
        {Tuple.Create(SimpleViaType.ImMicroVia, SimpleViaType.SkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaToSkipVia, 44.0)},
        {Tuple.Create(SimpleViaType.ImMicroVia, SimpleViaType.ImSkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaToInvertedSkipVia, 44.0)},
        {Tuple.Create(SimpleViaType.ImMicroVia, SimpleViaType.ImMicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaToInvertedMicroVia, 44.0)}
      };
    }

    /// <summary>
    /// Used for the layers just outside the stack and for combinations the table lacks. A new tuple
    /// is built on every call.
    /// </summary>
    private Tuple<ViaSideDrawnPart, double> EmptyDrawnPart()
    {
      return Tuple.Create(ViaSideDrawnPart.None, 0.0);
    }

    /// <summary>
    /// For example, (Blind, Blind, Pass) gives ViaPass with 36.0. (Blind, MicroVia, Pass) has no
    /// entry, so it gives None with 0.0.
    /// </summary>
    private Tuple<ViaSideDrawnPart, double> LookupDrawnPart(SimpleViaType topViaType, SimpleViaType bottomViaType, LayerConnect layerConnect)
    {
      if (drawnPartLookup.TryGetValue(Tuple.Create(topViaType, bottomViaType, layerConnect), out var tuple))
      {
        return tuple;
      }
      return EmptyDrawnPart();
    }

    /// <summary>
    /// Any value that is not a sequence of routing wrappers becomes null after the cast, so the
    /// binding gets an empty collection instead of an exception.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var viaLayerStack = value as IEnumerable<PcbViaRoutingDataInfoWrapper>;
      return GetLayerData(viaLayerStack);
    }

    private ObservableCollection<DrawingLayerData> GetLayerData(IEnumerable<PcbViaRoutingDataInfoWrapper> viaRoutingStackInfo)
    {
      var obList = new ObservableCollection<DrawingLayerData>();
      // Null or empty input gives an empty list with no neighbour layers added.
      if (viaRoutingStackInfo == null || !viaRoutingStackInfo.Any())
        return obList;

      // Thru stands for the board above the first span, so the first emitted stack layer looks up
      // (Thru, span type, Ending), for example ViaStart for a Blind span.
      SimpleViaType topViaType = SimpleViaType.Thru;
      PcbLayerWrapper lastLayer = null;
      foreach (var routingInfo in viaRoutingStackInfo)
      {
        // Each span starts at Ending, so its first new layer is drawn as a transition or start
        // rather than as a pass.
        SimpleViaType bottomViaType = routingInfo.ViaType;
        LayerConnect conToBottomLayer = LayerConnect.Ending;
        foreach (var layer in routingInfo.AvailableElectricalLayers)
        {
          if (lastLayer == null)
          {
            // Only on the very first layer: the layer before the stack, if any, is added undrawn.
            // Then that first layer becomes lastLayer without being emitted yet.
            lastLayer = routingInfo.PreviousLayer(layer);
            if (lastLayer != null)
            {
              obList.Add(new DrawingLayerData(lastLayer, EmptyDrawnPart()));
            }

          }
          else if (!lastLayer.Equals(layer))
          {
            // Emits the previous layer now that the via type below it is known. Then the current
            // layer's connection is recorded for its own later entry.
            obList.Add(new DrawingLayerData(lastLayer, LookupDrawnPart(topViaType, bottomViaType, conToBottomLayer)));
            // After the first step of a span, the types above and below are the same, so inner
            // layers map to the type's Pass or Connect part.
            topViaType = bottomViaType;
            // V7Layer is the value the routing info checks for a connection. Connect picks the
            // Connect part (34.0 in the table) and Pass picks the Pass part (36.0).
            conToBottomLayer = routingInfo.IsConnectedToLayer(layer.V7Layer) ? LayerConnect.Connect : LayerConnect.Pass;
          }
          lastLayer = layer;
        }
      }
      // The last layer is still pending after the loops. It closes against Thru, for example
      // (Blind, Thru, Ending) gives ViaStop. The connection computed for it inside the loop is not
      // used.
      if (lastLayer != null)
      {
          obList.Add(new DrawingLayerData(lastLayer, LookupDrawnPart(topViaType, SimpleViaType.Thru, LayerConnect.Ending)));
          // Trace for one Blind span over L1, L2, L3: the layer before L1 is empty, L1 is
          // ViaStart, L2 is ViaPass or ViaConnect, L3 is ViaStop, and the layer after L3 is empty.
          // The last span is asked for the layer after the stack.
          var nextLayer = viaRoutingStackInfo.Last()?.NextLayer(lastLayer);
          if (nextLayer != null)
          {
              obList.Add(new DrawingLayerData(nextLayer, EmptyDrawnPart()));
          }
      }
      return obList;
    }

    /// <summary>
    /// DependencyProperty.UnsetValue tells the binding engine that no value was produced, so the
    /// target-to-source update does nothing.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return DependencyProperty.UnsetValue;
    }
  }
}
