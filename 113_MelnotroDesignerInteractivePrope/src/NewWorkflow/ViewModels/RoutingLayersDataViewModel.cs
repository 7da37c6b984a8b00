/*
 * Builds the per-layer list from which a side view of a via stack is drawn. UpdateLayersData reads
 * each via of the current stack from the routing data object and walks its electrical layers in
 * the order GetElectricalLayers yields them. For each distinct layer it adds one DrawingLayerData,
 * pairing the layer with a ViaSideDrawnPart and a number taken from drawnPartLookup. That table is
 * keyed by the via type above the layer, the via type below it and how the via meets the layer.
 * The data object is held from construction until ReleaseDataObject, and each UpdateLayersData
 * call rebuilds LayersData from scratch.
 */
using System;
using System.Collections.Generic;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingLayersDataViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Third part of a lookup key. Ending marks a layer where a via starts, stops or meets the
        /// next via; Pass and Connect mark inner layers, chosen by IsConnectedToLayer.
        /// </summary>
        private enum LayerConnect
        {
            Ending,
            Pass,
            Connect
        }

        /// <summary>
        /// Holds one entry per layer in walk order, plus an empty-part entry for the layer before
        /// the first via layer and after the last one when the wrapper reports them.
        /// </summary>
        public ObservableCollectionEx<DrawingLayerData> LayersData { get; } = new();

        private BasePcbRoutingInteractiveProcessDataObject baseRoutingDataObject;

        public RoutingLayersDataViewModel(BasePcbRoutingInteractiveProcessDataObject baseRoutingDataObject)
        {
            this.baseRoutingDataObject = baseRoutingDataObject;
        }

        /// <summary>
        /// UpdateLayersData dereferences the field without a null check, so it must not be called
        /// after this.
        /// </summary>
        public void ReleaseDataObject()
        {
            baseRoutingDataObject = null;
        }

        public void UpdateLayersData()
        {
            // Clear and every Add run inside the suppress block; the using disposes it even on the
            // early return below.
            using (LayersData.DeclareSuppressChangeEventsBlock())
            {
                LayersData.Clear();

                var viaStack = baseRoutingDataObject.GetCurrentStack();

                // A null stack gives a count of 0, so one test covers both an absent stack and an
                // empty one.
                var stackCount = viaStack?.GetState_ViaDataCount() ?? 0;

                if (viaStack is null || stackCount == 0)
                {
                    return;
                }

                // Starting at Through makes the first layer look up (Through, viaType, Ending),
                // which yields the *Start parts such as ViaStart or MicroViaStart.
                SimpleViaType previousViaType = SimpleViaType.Through;
                IPCB_LayerObject previousLayer = null;
                // Keeps the last via read, whose LayerStack and NextLayer are used after the loop;
                // it is non-null whenever previousLayer is non-null.
                PcbViaRoutingDataInfoWrapper? tempViaRoutingDataModel = null;
                for (var i = 0; i < stackCount; i++)
                {
                    var viaRoutingDataInfo = new PcbViaRoutingDataInfoWrapper(viaStack.GetState_ViaDataInfo(i));

                    tempViaRoutingDataModel = viaRoutingDataInfo;
                    var viaType = viaRoutingDataInfo.ViaType;
                    // Reset for each via, so the first layer added after moving to a new via gets
                    // Ending and looks up a via-to-via transition part.
                    var layerType = LayerConnect.Ending;

                    foreach (var currentLayerObject in viaRoutingDataInfo.GetElectricalLayers())
                    {
                        if (previousLayer is null)
                        {
                            previousLayer = viaRoutingDataInfo.PreviousLayer(currentLayerObject);
                            if (previousLayer is not null)
                            {
                                LayersData.Add(
                                    new DrawingLayerData(previousLayer, EmptyDrawnPart(), viaRoutingDataInfo.LayerStack));
                            }
                        }
                        else if (!previousLayer.Equals(currentLayerObject))
                        {
                            // Each layer is added one step late, once the next distinct layer is
                            // known. A layer repeated at the boundary of two vias is skipped by
                            // the Equals test, so it is added only once. Example: a MicroVia over
                            // L1, L2, L3 with L2 connected adds L1 as (Through, MicroVia, Ending)
                            // = MicroViaStart, then L2 as (MicroVia, MicroVia, Connect) =
                            // MicroViaConnect, and L3 as MicroViaStop after the loop.
                            LayersData.Add(
                                new DrawingLayerData(previousLayer, LookupDrawnPart(previousViaType, viaType, layerType), viaRoutingDataInfo.LayerStack));

                            previousViaType = viaType;
                            // This value belongs to the current layer and is only used when that
                            // layer is added on the next distinct layer or after the loop.
                            layerType = viaRoutingDataInfo.IsConnectedToLayer(currentLayerObject.V7_LayerID())
                                ? LayerConnect.Connect
                                : LayerConnect.Pass;
                        }

                        previousLayer = currentLayerObject;
                    }
                }

                // The last layer is still pending here. It is closed with Through as the lower
                // type, which selects the *Stop part for the last via's type.
                if (previousLayer is not null)
                {
                    LayersData.Add(
                        new DrawingLayerData(
                            previousLayer,
                            LookupDrawnPart(previousViaType, SimpleViaType.Through, LayerConnect.Ending),
                            tempViaRoutingDataModel!.LayerStack));

                    // The layer below the last one, if any, is added with an empty part to mirror
                    // the entry added above the first layer.
                    var nextLayer = tempViaRoutingDataModel.NextLayer(previousLayer);

                    if (nextLayer is not null)
                    {
                        LayersData.Add(
                            new DrawingLayerData(nextLayer, EmptyDrawnPart(),
                                tempViaRoutingDataModel.LayerStack));
                    }
                }
            }
        }

        /// <summary>
        /// Tuple overrides Equals and GetHashCode by component, so a freshly built key finds its
        /// entry. Combinations not listed, such as (Through, Through, Ending) or a Pass or Connect
        /// key whose two via types differ, have no entry. The double is passed on unchanged in each
        /// DrawingLayerData.
        /// </summary>
        private static readonly Dictionary<Tuple<SimpleViaType, SimpleViaType, LayerConnect>, Tuple<ViaSideDrawnPart, double>> drawnPartLookup = new()
        {
            { Tuple.Create(SimpleViaType.Through, SimpleViaType.BlindOrBuried, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.ViaStart, 44.0) },
            { Tuple.Create(SimpleViaType.BlindOrBuried, SimpleViaType.Through, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.ViaStop, 44.0) },
            { Tuple.Create(SimpleViaType.BlindOrBuried, SimpleViaType.BlindOrBuried, LayerConnect.Pass), Tuple.Create(ViaSideDrawnPart.ViaPass, 36.0) },
            { Tuple.Create(SimpleViaType.BlindOrBuried, SimpleViaType.BlindOrBuried, LayerConnect.Connect), Tuple.Create(ViaSideDrawnPart.ViaConnect, 34.0) },
            { Tuple.Create(SimpleViaType.BlindOrBuried, SimpleViaType.BlindOrBuried, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.ViaToVia, 44.0) },
            { Tuple.Create(SimpleViaType.BlindOrBuried, SimpleViaType.MicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.ViaToMicroVia, 44.0) },
            { Tuple.Create(SimpleViaType.BlindOrBuried, SimpleViaType.SkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.ViaToSkipVia, 44.0) },
            { Tuple.Create(SimpleViaType.BlindOrBuried, SimpleViaType.InvertedSkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.ViaToInvertedSkip, 44.0) },
            { Tuple.Create(SimpleViaType.BlindOrBuried, SimpleViaType.InvertedMicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.ViaToInvertedMicroVia, 44.0) },

            { Tuple.Create(SimpleViaType.Through, SimpleViaType.MicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.MicroViaStart, 44.0) },
            { Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.Through, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.MicroViaStop, 34.0) },
            { Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.MicroVia, LayerConnect.Pass), Tuple.Create(ViaSideDrawnPart.MicroViaPass, 36.0) },
            { Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.MicroVia, LayerConnect.Connect), Tuple.Create(ViaSideDrawnPart.MicroViaConnect, 34.0) },
            { Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.BlindOrBuried, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.MicroViaToVia, 44.0) },
            { Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.MicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.MicroViaToMicroVia, 44.0) },
            { Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.SkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.MicroViaToSkipVia, 44.0) },
            { Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.InvertedSkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.MicroViaToInvertedSkip, 34.0) },
            { Tuple.Create(SimpleViaType.MicroVia, SimpleViaType.InvertedMicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.MicroViaToInvertedMicroVia, 34.0) },

            { Tuple.Create(SimpleViaType.Through, SimpleViaType.SkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.SkipViaStart, 44.0) },
            { Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.Through, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.SkipViaStop, 34.0) },
            { Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.SkipVia, LayerConnect.Pass), Tuple.Create(ViaSideDrawnPart.SkipViaPass, 36.0) },
            { Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.SkipVia, LayerConnect.Connect), Tuple.Create(ViaSideDrawnPart.SkipViaConnect, 34.0) },
            { Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.BlindOrBuried, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.SkipViaToVia, 44.0) },
            { Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.MicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.SkipViaToMicroVia, 44.0) },
            { Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.SkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.SkipViaToSkipVia, 44.0) },
            { Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.InvertedSkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.SkipViaToInvertedSkip, 34.0) },
            { Tuple.Create(SimpleViaType.SkipVia, SimpleViaType.InvertedMicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.SkipViaToInvertedMicroVia, 34.0) },

            { Tuple.Create(SimpleViaType.Through, SimpleViaType.InvertedSkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaStart, 34.0) },
            { Tuple.Create(SimpleViaType.InvertedSkipVia, SimpleViaType.Through, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaStop, 44.0) },
            { Tuple.Create(SimpleViaType.InvertedSkipVia, SimpleViaType.InvertedSkipVia, LayerConnect.Pass), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaPass, 36.0) },
            { Tuple.Create(SimpleViaType.InvertedSkipVia, SimpleViaType.InvertedSkipVia, LayerConnect.Connect), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaConnect, 34.0) },
            { Tuple.Create(SimpleViaType.InvertedSkipVia, SimpleViaType.BlindOrBuried, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaToVia, 44.0) },
            { Tuple.Create(SimpleViaType.InvertedSkipVia, SimpleViaType.MicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaToMicroVia, 44.0) },
            { Tuple.Create(SimpleViaType.InvertedSkipVia, SimpleViaType.SkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaToSkipVia, 44.0) },
            { Tuple.Create(SimpleViaType.InvertedSkipVia, SimpleViaType.InvertedSkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaToInvertedSkipVia, 44.0) },
            { Tuple.Create(SimpleViaType.InvertedSkipVia, SimpleViaType.InvertedMicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedSkipViaToInvertedMicroVia, 44.0) },

            { Tuple.Create(SimpleViaType.Through, SimpleViaType.InvertedMicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaStart, 34.0) },
            { Tuple.Create(SimpleViaType.InvertedMicroVia, SimpleViaType.Through, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaStop, 44.0) },
            { Tuple.Create(SimpleViaType.InvertedMicroVia, SimpleViaType.InvertedMicroVia, LayerConnect.Pass), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaPass, 36.0) },
            { Tuple.Create(SimpleViaType.InvertedMicroVia, SimpleViaType.InvertedMicroVia, LayerConnect.Connect), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaConnect, 34.0) },
            { Tuple.Create(SimpleViaType.InvertedMicroVia, SimpleViaType.BlindOrBuried, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaToVia, 44.0) },
            { Tuple.Create(SimpleViaType.InvertedMicroVia, SimpleViaType.MicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaToMicroVia, 44.0) },
            { Tuple.Create(SimpleViaType.InvertedMicroVia, SimpleViaType.SkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaToSkipVia, 44.0) },
            { Tuple.Create(SimpleViaType.InvertedMicroVia, SimpleViaType.InvertedSkipVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaToInvertedSkipVia, 44.0) },
            { Tuple.Create(SimpleViaType.InvertedMicroVia, SimpleViaType.InvertedMicroVia, LayerConnect.Ending), Tuple.Create(ViaSideDrawnPart.InvertedMicroViaToInvertedMicroVia, 44.0) },
        };

        /// <summary>
        /// Returns the listed part for the key, or the empty part with 0.0 when the combination is
        /// not in the table.
        /// </summary>
        private Tuple<ViaSideDrawnPart, double> LookupDrawnPart(SimpleViaType topViaType, SimpleViaType bottomViaType, LayerConnect layerConnect)
        {
            if (drawnPartLookup.TryGetValue(Tuple.Create(topViaType, bottomViaType, layerConnect), out var drawnPart))
            {
                return drawnPart;
            }

            return EmptyDrawnPart();
        }

        /// <summary>
        /// A new tuple of ViaSideDrawnPart.None and 0.0 is built on each call; it is used for
        /// layers outside the vias and for unlisted combinations.
        /// </summary>
        private Tuple<ViaSideDrawnPart, double> EmptyDrawnPart()
        {
            return Tuple.Create(ViaSideDrawnPart.None, 0.0);
        }
    }
}
