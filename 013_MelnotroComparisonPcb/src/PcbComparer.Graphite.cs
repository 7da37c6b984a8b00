/*
 * Matches the primitives of two boards kind by kind and turns every matched pair that differs into
 * a difference item. ExportChangesToGraphite prepares comparison layers on a temporary board that
 * has a document. It draws base and target copies of each changed primitive onto the layers for
 * their change kind, then adds the board outline. It exports through the graphite view, writes the
 * JSON layer metadata, and closes the temporary document even when something fails.
 * CompareObjectsOfKind reuses the same matching for a single kind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Contracts.Matching;
using Melnotro.Comparison.Helpers;
using Melnotro.Comparison.Pcb.Serialization;
using Newtonsoft.Json;

namespace Melnotro.Comparison.Pcb
{
    /// <summary>
    /// The other half of the board comparer: compares the board objects kind by kind and draws the
    /// changes onto a new board, each source layer mapped to four mechanical layers (added, removed,
    /// modified base, modified target), which the graphite view exports with a metadata file
    /// describing the layers.
    /// </summary>
    internal partial class PcbComparer
    {
        /// <summary>
        /// Object kinds compared on the boards, in this order; all but nets are drawn into the
        /// changes board.
        /// </summary>
        private static readonly RT_PCB.TObjectId[] PrimitiveKinds =
        {
            RT_PCB.TObjectId.eComponentObject, RT_PCB.TObjectId.eNetObject, RT_PCB.TObjectId.eTrackObject, RT_PCB.TObjectId.eArcObject,
            RT_PCB.TObjectId.eRegionObject, RT_PCB.TObjectId.eFillObject, RT_PCB.TObjectId.ePadObject,
            RT_PCB.TObjectId.eViaObject
        };

        private IEnumerable<PrimMatching> MatchObjects(RT_PCB.IPCB_LayerSet layerSet, RT_PCB.IPCB_Board board1,
            RT_PCB.IPCB_Board board2, IComparisonContext context, params RT_PCB.TObjectId[] objectIds)
        {
            // Only free primitives are matched on their own; those of a component are compared
            // as the component's items.
            Predicate<RT_PCB.IPCB_Primitive> accept = prim => prim.GetState_ObjectID() == RT_PCB.TObjectId.eComponentObject ||
                                                           prim.GetState_ObjectID() == RT_PCB.TObjectId.eNetObject || prim.IsFreePrimitive();
            // ToList reads each board once; a null board passes null to the matcher.
            IEnumerable<RT_PCB.IPCB_Primitive> objects1 = board1?.GetBoardObjects(layerSet, accept, objectIds).ToList();
            IEnumerable<RT_PCB.IPCB_Primitive> objects2 = board2?.GetBoardObjects(layerSet, accept, objectIds).ToList();
            // Objects are grouped by object id, and each kind is matched with its comparer's
            // matching methods; a kind without a comparer gets null methods.
            var matcher = new ObjectGroupsMatcher<RT_PCB.IPCB_Primitive, RT_PCB.TObjectId>(
                obj => obj.GetState_ObjectID(),
                objectId => GetObjectComparer(objectId)?.MatchingMethodsProvider, Logger);
            // Every pair is compared, including one with a side missing; results are produced
            // lazily as the caller enumerates.
            foreach (var pair in matcher.Match(objects1, objects2))
                yield return new PrimMatching(pair.Obj1, pair.Obj2, Compare(pair.Obj1, pair.Obj2, context));
        }

        /// <summary>
        /// Differences of one object kind on both boards; null when nothing differs.
        /// </summary>
        private CollectionPropertyDifference CompareObjectsOfKind<TObj>(RT_PCB.TObjectId objectId, RT_PCB.IPCB_LayerSet layerSet,
            RT_PCB.IPCB_Board board1, RT_PCB.IPCB_Board board2, IComparisonContext context)
            where TObj : RT_PCB.IPCB_Primitive
        {
            // The collection is created only at the first non-null difference, so a kind with no
            // differences gives null. Name example: IPCB_Track gives "Tracks".
            CollectionPropertyDifference difference = null;
            foreach (var matching in MatchObjects(layerSet, board1, board2, context, objectId).Where(m => m.Diff != null))
            {
                if (difference == null)
                    difference = new CollectionPropertyDifference(typeof(TObj).Name.Replace("IPCB_", "") + "s");
                difference.AddItem(matching.Diff);
            }
            return difference;
        }

        private CollectionPropertyDifference ExportChangesToGraphite(RT_PCB.IPCB_Board board1, RT_PCB.IPCB_Board board2,
            IComparisonContext context, string graphiteFile, string metaFile)
        {
            // Layers come from the target board, or from the base board when there is no target.
            var sourceBoard = board2 ?? board1;
            // Each layer object gets its position as both indexes, and Distinct then removes
            // duplicates by LayerAndIndex equality.
            var sourceLayers = sourceBoard.GetLayerObjects(true, true, false)
                .Select((layerObj, index) => new LayerAndIndex(index, index, layerObj.V7_LayerID()) { LayerName = layerObj.GetState_LayerName() })
                .Distinct().ToList();

            var changesBoard = Client.CreatePcbBoardWithDocument();
            try
            {
                // The new board is cleared first so that it holds only the drawn changes and the
                // outline.
                changesBoard.ClearBoard();
                // Each prepared entry holds the source layer, the comparison kind and the
                // mechanical layer created for that pair.
                var preparedLayers = PrepareBoardLayers(changesBoard, sourceLayers, false).ToList();
                // Keyed by the mechanical layer's ID so the metadata can find a layer's source and
                // kind; a duplicate ID makes ToDictionary throw.
                var comparisonLayers = preparedLayers.ToDictionary(t => t.Item3.V7_LayerID().ID, t => Tuple.Create(t.Item1, t.Item2));
                // Each source layer finds its four comparison layers by its own ID and the kind.
                var layersBySource = preparedLayers.ToDictionary(t => Tuple.Create(t.Item1.Layer.ID, t.Item2), t => t.Item3);

                var difference = new CollectionPropertyDifference("Objects");
                foreach (var matching in MatchObjects(null, board1, board2, context, PrimitiveKinds).Where(m => m.Diff != null))
                {
                    difference.AddItem(matching.Diff);
                    // Net differences are recorded in the result but never drawn.
                    if ((matching.Primitive1 ?? matching.Primitive2).GetState_ObjectID() == RT_PCB.TObjectId.eNetObject)
                        continue;
                    if (matching.Primitive1 != null)
                    {
                        // Each side is drawn with the kind chosen for it. Example: an added object
                        // has no base side, so only Primitives_Target and LayerId_Target are set.
                        var kind = ToComparisonLayerKind(matching.Diff.ChangesKind, false);
                        matching.Diff.Primitives_Base = DrawPrimitive(changesBoard, matching.Primitive1, kind, layersBySource, out int layerId);
                        matching.Diff.LayerId_Base = layerId;
                    }
                    if (matching.Primitive2 != null)
                    {
                        var kind = ToComparisonLayerKind(matching.Diff.ChangesKind, true);
                        matching.Diff.Primitives_Target = DrawPrimitive(changesBoard, matching.Primitive2, kind, layersBySource, out int layerId);
                        matching.Diff.LayerId_Target = layerId;
                    }
                }

                // The unchanged board shape is drawn too, so the changes can be placed on the board.
                var boardShape = sourceBoard.GetState_BoardOutline();
                // A board without an outline adds nothing here.
                if (boardShape != null)
                    changesBoard.AddPCBObject(boardShape.Replicate());

                // The callbacks collect the board shape's node item id during export, and the
                // metadata written next uses it.
                var callbacks = new GraphiteCallbacks(Client);
                Client.GetPcbServer().GetState_GraphiteView().ExportToGraphite(changesBoard, graphiteFile, callbacks);
                WriteGraphiteMetadata(sourceBoard, preparedLayers, comparisonLayers, callbacks.BoardShapeNodeItemId, metaFile);
                return difference;
            }
            finally
            {
                // The temporary document, found by the board's file name, is closed whether the
                // export succeeds or throws.
                Client.CloseDocument(Client.GetDocumentByPath(changesBoard.GetState_FileName()));
            }
        }

        /// <summary>
        /// Copies the primitive and its parts onto the comparison layers of their own layers and
        /// gives back the IDs of the copies; layerId is the source layer of the primitive itself.
        /// </summary>
        private int[] DrawPrimitive(RT_PCB.IPCB_Board board, RT_PCB.IPCB_Primitive primitive, ComparisonLayerKind kind,
            Dictionary<Tuple<uint, ComparisonLayerKind>, RT_PCB.IPCB_MechanicalLayer> layersBySource, out int layerId)
        {
            // The copy, not the original primitive, has its layers changed and is added to the
            // changes board.
            var copy = primitive.DeepReplicate();
            // layerId comes from the original primitive's layer, before any remapping.
            layerId = (int)new PCB.V7_Layer(primitive.GetState_Layer()).ID;
            foreach (var part in copy.ExpandPrimitive())
            {
                var sourceLayer = new PCB.V7_Layer(part.GetState_Layer()).ID;
                // A part whose layer has no comparison layer of this kind keeps the layer it had.
                if (layersBySource.TryGetValue(Tuple.Create(sourceLayer, kind), out var mechLayer))
                    part.SetState_V7Layer(mechLayer.V7_LayerID());
            }
            board.AddPCBObject(copy);
            // Gives back the IDs of the copy's sub-primitives.
            return copy.GetSubPrimitiveIds().ToArray(true);
        }

        private void WriteGraphiteMetadata(RT_PCB.IPCB_Board board,
            IEnumerable<Tuple<LayerAndIndex, ComparisonLayerKind, RT_PCB.IPCB_MechanicalLayer>> preparedLayers,
            Dictionary<uint, Tuple<LayerAndIndex, ComparisonLayerKind>> comparisonLayers, uint boardShapeNodeItemId, string metaFile)
        {
            // The component layer pairs let the helper classify the kind of each source layer.
            var layerPairs = board.EnumerateComponentLayerPairs().ToArray();
            // One entry per comparison layer, with its own ID, the color of its change kind, and
            // the ID and position of its source layer found through comparisonLayers. Name
            // example: source layer "Top Layer" gives "Top Layer-" followed by GetChangeKind's
            // text.
            var layers = preparedLayers.Select(layer => new LayerInfo
            {
                LayerId = (int)layer.Item3.V7_LayerID().ID,
                LayerKind = (int)Helper.GetLayerKindAttribute(layer.Item1.Layer, layerPairs),
                SearchName = layer.Item1.Layer.ToStringShort(),
                Name = layer.Item1.LayerName + "-" + GetChangeKind(comparisonLayers, layer.Item3),
                LayerColor = Helper.ColorToHexRGBA(GetComparisonColor(layer.Item2)),
                ReferenceLayerId = GetSourceLayerId(comparisonLayers, layer.Item3),
                ReferenceLayerPosition = GetLayerPosition(comparisonLayers, layer.Item3),
                IsComparisonLayer = true,
                ComparisonLayerKind = layer.Item2.ToString(),
            }).ToList();
            // A last entry without a layer id carries the node item id of the exported board
            // shape.
            layers.Add(new LayerInfo
            {
                Name = "Board Shape",
                SearchName = "BoardShape",
                LayerColor = Helper.ColorToHexRGBA(Consts.BoardShapeColor),
                BoardShapeNodeItemId = (int)boardShapeNodeItemId
            });
            // File.WriteAllText replaces any existing metadata file with the indented JSON.
            File.WriteAllText(metaFile, JsonConvert.SerializeObject(new GraphiteInfo { Layers = layers }, Formatting.Indented));
        }

        private static System.Drawing.Color GetComparisonColor(ComparisonLayerKind kind)
        {
            switch (kind)
            {
                // Any kind other than the three named ones falls through to the modified-target
                // color.
                case ComparisonLayerKind.Added: return Consts.AddedColor;
                case ComparisonLayerKind.Removed: return Consts.RemovedColor;
                case ComparisonLayerKind.UpdatedBase: return Consts.UpdatedBaseColor;
                default: return Consts.UpdatedTargetColor;
            }
        }
    }
}
