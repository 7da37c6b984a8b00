/*
 * Compares two PCB documents and builds a tree of differences for board shapes, the layer stackup
 * and a Graphite export, plus the output files that go with it. The constructor fills an array of
 * per-object-kind comparers indexed by object id. Single-primitive comparisons dispatch through
 * that array. Document comparison opens both documents, reads their boards and adds each section's
 * difference under one root. It then closes both documents whether or not an exception was thrown.
 * Comparison results can also be drawn on board mechanical layers: each source layer maps to four
 * of them, one per change kind, and lookups turn such a layer back into its source layer, stack
 * position or change suffix.
 */
using System;
using System.Collections.Generic;
using Melnotro.Comparison.Helpers;
using Melnotro.Comparison.Pcb.Comparison;
using Melnotro.Comparison.Pcb.Context;
using Melnotro.Comparison.Pcb.Serialization;
using Basic;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Contracts.Implementation;
using Melnotro.Comparison.Contracts.Matching;
using Melnotro.Comparison.Contracts.Report;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Rt_LayerStackManager.Interfaces;

namespace Melnotro.Comparison.Pcb
{
    internal partial class PcbComparer : IDocumentComparer, IValueConvertersProvider
    {
        /// <summary>
        /// One slot per name in the object id enum, indexed by the enum value cast to int; kinds
        /// with no registered comparer stay null.
        /// </summary>
        private readonly IObjectComparer[] objectComparers = new IObjectComparer[Enum.GetNames(typeof(RT_PCB.TObjectId)).Length];
        private readonly IComparisonParameters parameters;
        private RT_ClientServerInterface.IClient Client { get; }
        public RT_LoggerInterfaces.ILogger Logger { get; }
        public LengthUnit LengthUnit { get; }

        public PcbComparer(Contracts.Environment environment, IComparisonParameters parameters, LengthUnit lengthUnit)
        {
            Client = environment.Client;
            Logger = environment.Logger;
            LengthUnit = lengthUnit;
            this.parameters = parameters;
            // Runs last so the comparers, which receive this instance, are created only after
            // Client, Logger, LengthUnit and parameters are set.
            RegisterComparers();
        }

        private void RegisterComparer(RT_PCB.TObjectId objectId, IObjectComparer comparer)
        {
            // Registering the same id again replaces the earlier comparer.
            objectComparers[(int)objectId] = comparer;
        }

        private void RegisterComparers()
        {
            RegisterComparer(RT_PCB.TObjectId.eComponentObject, new PcbComponentComparer<RT_PCB.IPCB_Component>(this));
            RegisterComparer(RT_PCB.TObjectId.eNetObject, new PcbNetComparer<RT_PCB.IPCB_Net>(this));
            RegisterComparer(RT_PCB.TObjectId.eTrackObject, new PcbTrackComparer<RT_PCB.IPCB_Track>(this));
            RegisterComparer(RT_PCB.TObjectId.eArcObject, new PcbArcComparer<RT_PCB.IPCB_Arc>(this));
            RegisterComparer(RT_PCB.TObjectId.eRegionObject, new PcbRegionComparer<RT_PCB.IPCB_Region>(this));
            RegisterComparer(RT_PCB.TObjectId.eFillObject, new PcbFillComparer<RT_PCB.IPCB_Fill>(this));
            RegisterComparer(RT_PCB.TObjectId.ePadObject, new PcbPadComparer<RT_PCB.IPCB_Pad>(this));
            RegisterComparer(RT_PCB.TObjectId.eViaObject, new PcbViaComparer<RT_PCB.IPCB_Via>(this));
            RegisterComparer(RT_PCB.TObjectId.eBoardOutlineObject, new PcbBoardShapeComparer<RT_PCB.IPCB_BoardOutline>(this));
        }

        public IObjectComparer GetObjectComparer(RT_PCB.TObjectId objectId)
        {
            // Unregistered kinds return null after a warning rather than throwing, so callers must
            // handle a null comparer.
            var comparer = objectComparers[(int)objectId];
            if (comparer == null)
                Logger.Warn($"Comparator for {objectId} not registered");
            return comparer;
        }

        public IObjectComparer GetObjectComparer(RT_PCB.IPCB_Primitive obj)
        {
            return GetObjectComparer(obj.GetState_ObjectID());
        }

        public ObjectDifference Compare(RT_PCB.IPCB_Primitive obj1, RT_PCB.IPCB_Primitive obj2, IComparisonContext context)
        {
            // Picks the comparer from whichever side is present, so a primitive that exists in
            // only one board (added or removed) still finds its comparer. Yields null when that
            // kind has no comparer.
            return GetObjectComparer(obj1 ?? obj2)?.Compare(obj1, obj2, context);
        }

        public CollectionPropertyDifference CompareNets(RT_PCB.IPCB_Board board1, RT_PCB.IPCB_Board board2, IComparisonContext context)
        {
            return CompareObjectsOfKind<RT_PCB.IPCB_Net>(RT_PCB.TObjectId.eNetObject, null, board1, board2, context);
        }

        public CollectionPropertyDifference CompareComponents(RT_PCB.IPCB_Board board1, RT_PCB.IPCB_Board board2, IComparisonContext context)
        {
            return CompareObjectsOfKind<RT_PCB.IPCB_Component>(RT_PCB.TObjectId.eComponentObject, null, board1, board2, context);
        }

        public CollectionPropertyDifference CompareBoardShapes(RT_PCB.IPCB_Board board1, RT_PCB.IPCB_Board board2, IComparisonContext context)
        {
            return CompareObjectsOfKind<RT_PCB.IPCB_BoardOutline>(RT_PCB.TObjectId.eBoardOutlineObject, null, board1, board2, context);
        }

        public CollectionPropertyDifference CompareLayerStackups(RT_PCB.IPCB_Board board1, RT_PCB.IPCB_Board board2, IComparisonContext context)
        {
            // A missing board gives a null LSM document, and the null-conditional below then
            // passes a null layer list for that side to the matcher.
            var lsmDoc1 = board1 == null ? null : Helper.GetLsmDocumentFromPcb(Client, board1.GetState_FileName());
            var lsmDoc2 = board2 == null ? null : Helper.GetLsmDocumentFromPcb(Client, board2.GetState_FileName());

            var comparer = new PcbLsmLayerComparer<ILsmSdkLayer>(this);
            // Layers are grouped by the comparer's unique id, and each group is matched with the
            // comparer's matching methods.
            CollectionMatcher<ILsmSdkLayer> matcher = new ObjectGroupsMatcher<ILsmSdkLayer, string>(
                obj => comparer.GetUniqueId(obj),
                group => comparer.MatchingMethodsProvider, Logger);

            IEnumerable<ObjectPair<ILsmSdkLayer>> pairs = matcher.Match(lsmDoc1?.GetAllLayers(), lsmDoc2?.GetAllLayers());

            var diff = new CollectionPropertyDifference("LSM Layers");
            foreach (var pair in pairs)
            {
                var layerDiff = comparer.Compare(pair.Obj1, pair.Obj2, context);
                // Only pairs for which the layer comparer returns a difference are added, so the
                // collection can come back empty but never null.
                if (layerDiff != null)
                    diff.AddItem(layerDiff);
            }
            return diff;
        }

        /// <summary>
        /// Maps source board layer to unused mechanical layers.
        /// One source layer maps to 4 (ComparisonLayerKind) mechanical layers.
        /// </summary>
        private int MapToMechanicalLayer(int layerIndex, ComparisonLayerKind comparisonLayerKind)
        {
            // Worked example: source layer index 0 with Added (0) gives 127 + 0 + 0 + 1 = 128;
            // index 2 with UpdatedTarget (3) gives 127 + 8 + 3 + 1 = 139. The four kinds of one
            // source layer therefore take consecutive numbers, and consecutive source layers never
            // overlap.
            return 127 + layerIndex * 4 + (int)comparisonLayerKind + 1;
        }

        private RT_PCB.IPCB_MechanicalLayer AddMechLayer(RT_PCB.IPCB_Board board, int sourceLayerInd, string name, int layerColor, ComparisonLayerKind comparisonLayerKind)
        {
            var mls = board.GetState_MasterStack() as RT_PCB.IPCB_MasterLayerStack2;
            // The target layer number comes only from the source index and kind, so calling this
            // twice for the same pair renames and recolors the same mechanical layer.
            int mechLayer = MapToMechanicalLayer(sourceLayerInd, comparisonLayerKind);
            var mechLayerObj = mls.GetMechanicalLayer(mechLayer);
            mechLayerObj.SetState_MechLayerEnabled(true);
            mechLayerObj.SetState_LayerName(name);
            Helper.SetLayerColor(Client, mechLayerObj.V7_LayerID(), layerColor);
            return mechLayerObj;
        }

        /// <summary>
        /// One comparison layer corresponds to 4 mechanical layers in the board.
        /// </summary>
        private IEnumerable<Tuple<LayerAndIndex, ComparisonLayerKind, RT_PCB.IPCB_MechanicalLayer>> PrepareBoardLayers(RT_PCB.IPCB_Board board, IEnumerable<LayerAndIndex> sourceLayers, bool useOriginalLayerColor)
        {
            // This is an iterator, so no mechanical layer is enabled, named or colored until the
            // caller enumerates the result. Each source layer yields four tuples in the fixed
            // order Added, Removed, UpdatedBase, UpdatedTarget.
            foreach (var layerAndIndex in sourceLayers)
            {
                // The original color is read once per source layer and is used only when
                // useOriginalLayerColor is set; otherwise each kind gets its own fixed color.
                int layerColor = Helper.GetLayerColor(Client, new PCB.V7_Layer(layerAndIndex.Layer).Data);
                yield return Tuple.Create(layerAndIndex, ComparisonLayerKind.Added,
                    AddMechLayer(board, layerAndIndex.Index, layerAndIndex.LayerName + "-" + Consts.AddedSuffix,
                        useOriginalLayerColor ? layerColor : Consts.AddedColor.ToArgb(), ComparisonLayerKind.Added));
                yield return Tuple.Create(layerAndIndex, ComparisonLayerKind.Removed,
                    AddMechLayer(board, layerAndIndex.Index, layerAndIndex.LayerName + "-" + Consts.RemovedSuffix,
                        useOriginalLayerColor ? layerColor : Consts.RemovedColor.ToArgb(), ComparisonLayerKind.Removed));
                yield return Tuple.Create(layerAndIndex, ComparisonLayerKind.UpdatedBase,
                    AddMechLayer(board, layerAndIndex.Index, layerAndIndex.LayerName + "-" + Consts.UpdatedBaseSuffix,
                        useOriginalLayerColor ? layerColor : Consts.UpdatedBaseColor.ToArgb(), ComparisonLayerKind.UpdatedBase));
                yield return Tuple.Create(layerAndIndex, ComparisonLayerKind.UpdatedTarget,
                    AddMechLayer(board, layerAndIndex.Index, layerAndIndex.LayerName + "-" + Consts.UpdatedTargetSuffix,
                        useOriginalLayerColor ? layerColor : Consts.UpdatedTargetColor.ToArgb(), ComparisonLayerKind.UpdatedTarget));
            }
        }

        private ComparisonLayerKind ToComparisonLayerKind(ChangesKind changesKind, bool isTarget)
        {
            switch (changesKind)
            {
                case ChangesKind.Added:
                    return ComparisonLayerKind.Added;
                case ChangesKind.Removed:
                    return ComparisonLayerKind.Removed;
                case ChangesKind.Updated:
                    // An update has two sides, so the base and target versions are drawn on
                    // separate layers.
                    return isTarget ? ComparisonLayerKind.UpdatedTarget : ComparisonLayerKind.UpdatedBase;
                default:
                    // Any change kind other than Added, Removed or Updated falls back to the Added
                    // layer.
                    return ComparisonLayerKind.Added;
            }
        }

        /// <summary>
        /// The numeric values are used as offsets in MapToMechanicalLayer, so changing them moves
        /// which mechanical layer each kind lands on.
        /// </summary>
        private enum ComparisonLayerKind
        {
            Added = 0,
            Removed = 1,
            UpdatedBase = 2,
            UpdatedTarget = 3,
        }

        /// <summary>
        /// Describes one source layer: its index feeds the mechanical layer mapping and its stack
        /// position is reported back by GetLayerPosition. LayerName is not set by the constructor
        /// and must be assigned before the layer names are built.
        /// </summary>
        private class LayerAndIndex
        {
            public int Index { get; set; }
            public int PositionInStack { get; set; }
            public TV7_Layer Layer { get; set; }
            public string LayerName { get; set; }

            public LayerAndIndex(int index, int positionInStack, TV7_Layer layer)
            {
                Index = index;
                PositionInStack = positionInStack;
                Layer = layer;
            }

            public override int GetHashCode()
            {
                return Layer.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                var pair = obj as LayerAndIndex;
                // Equality looks only at the layer ID; Index, PositionInStack and LayerName are
                // ignored.
                return pair != null && Layer.ID == pair.Layer.ID;
            }

            public override string ToString()
            {
                return string.Format("{0} {1}", Layer.ID, LayerName);
            }
        }

        /// <summary>
        /// The dictionary is keyed by the mechanical layer's V7 ID. A layer that is not a
        /// comparison layer gives -1.
        /// </summary>
        private int GetLayerPosition(Dictionary<uint, Tuple<LayerAndIndex, ComparisonLayerKind>> comparisonLayers, RT_PCB.IPCB_LayerObject layerObj)
        {
            Tuple<LayerAndIndex, ComparisonLayerKind> tuple;
            bool found = comparisonLayers.TryGetValue(layerObj.V7_LayerID().ID, out tuple);
            return found ? tuple.Item1.PositionInStack : -1;
        }

        private int GetSourceLayerId(Dictionary<uint, Tuple<LayerAndIndex, ComparisonLayerKind>> comparisonLayers, RT_PCB.IPCB_LayerObject layerObj)
        {
            Tuple<LayerAndIndex, ComparisonLayerKind> tuple;
            bool found = comparisonLayers.TryGetValue(layerObj.V7_LayerID().ID, out tuple);
            // Returns 0 when the layer is not a comparison layer.
            return found ? (int)tuple.Item1.Layer.ID : 0;
        }

        /// <summary>
        /// Returns the suffix that was appended to the mechanical layer name for that kind, or null
        /// when the layer is not a comparison layer.
        /// </summary>
        private string GetChangeKind(Dictionary<uint, Tuple<LayerAndIndex, ComparisonLayerKind>> comparisonLayers, RT_PCB.IPCB_LayerObject layerObj)
        {
            Tuple<LayerAndIndex, ComparisonLayerKind> tuple;
            bool found = comparisonLayers.TryGetValue(layerObj.V7_LayerID().ID, out tuple);
            if (found)
            {
                switch (tuple.Item2)
                {
                    case ComparisonLayerKind.Added:
                        return Consts.AddedSuffix;
                    case ComparisonLayerKind.Removed:
                        return Consts.RemovedSuffix;
                    case ComparisonLayerKind.UpdatedBase:
                        return Consts.UpdatedBaseSuffix;
                    case ComparisonLayerKind.UpdatedTarget:
                        return Consts.UpdatedTargetSuffix;
                    default:
                        return "Unknown";
                }
            }
            return null;
        }

        /// <summary>
        /// Pairs the two matched primitives (either may be null for a one-sided change) with their
        /// difference. ToString reads Diff, so it expects Diff to be set.
        /// </summary>
        private struct PrimMatching
        {
            public RT_PCB.IPCB_Primitive Primitive1 { get; set; }
            public RT_PCB.IPCB_Primitive Primitive2 { get; set; }
            public ObjectDifference Diff { get; set; }

            public PrimMatching(RT_PCB.IPCB_Primitive primitive1, RT_PCB.IPCB_Primitive primitive2, ObjectDifference diff)
            {
                Primitive1 = primitive1;
                Primitive2 = primitive2;
                Diff = diff;
            }

            public override string ToString()
            {
                return string.Format("{0} {1}", Diff.ChangesKind, Diff.DisplayText);
            }
        }

        public IDocumentChanges Compare(RT_Workspace.IDocument document1, RT_Workspace.IDocument document2)
        {
            if (document1 == null && document2 == null)
                throw new ArgumentNullException("At least one document must be assigned");

            // The documents are opened before the try block, so the finally block below closes
            // whichever of them were opened, including when a later step throws.
            var srvDoc1 = document1 == null ? null : Helper.OpenDocument(Client, document1.DM_FullPath());
            var srvDoc2 = document2 == null ? null : Helper.OpenDocument(Client, document2.DM_FullPath());
            try
            {
                var board1 = Helper.GetBoard(srvDoc1);
                var board2 = Helper.GetBoard(srvDoc2);
                var any = document1 ?? document2;
                if (board1 == null && board2 == null)
                    throw new Exception("Cannot get PCB board from \"" + any.DM_FullPath() + "\"");
                var docChanges = new DocumentChanges(document1?.DM_FullPath(), document2?.DM_FullPath(),
                    any.DM_DocumentKind(), document1?.DM_DocumentID(), document2?.DM_DocumentID());

                var context = new PcbComparisonContext(LengthUnit);

                // The root node is always marked Updated; the real changes sit in its child
                // differences.
                var diff = new ObjectDifference("PCB Board", null, any.DM_FileName(), "Board", ChangesKind.Updated);
                diff.AddDifference(CompareBoardShapes(board1, board2, context));
                diff.AddDifference(CompareLayerStackups(board1, board2, context));

                // Runs after the board shape and stackup comparisons, so a missing output folder
                // still discards that work. A null parameters or OutputPath makes Directory.Exists
                // false and ends up here too.
                if (!Directory.Exists(parameters?.OutputPath))
                    throw new DirectoryNotFoundException($"Output folder \"{parameters?.OutputPath}\" not found");
                string graphiteFile = Path.Combine(parameters?.OutputPath, "PcbChanges.graphite");
                // Example: "out\PcbChanges.graphite" gives "out\PcbChanges.meta".
                string metaFile = Path.ChangeExtension(graphiteFile, ".meta");
                diff.AddDifference(ExportChangesToGraphite(board1, board2, context, graphiteFile, metaFile));
                docChanges.AddOutputFile(FileFormat.GraphiteData, graphiteFile);
                docChanges.AddOutputFile(FileFormat.GraphiteMetadata, metaFile);
                docChanges.SetDifferences(diff);

                return docChanges;
            }
            finally
            {
                DxpHelper.CloseDocument(Client, ref srvDoc1);
                DxpHelper.CloseDocument(Client, ref srvDoc2);
            }
        }

        /// <summary>
        /// Supplies no converter for any type.
        /// </summary>
        public IValueConverter<T> GetConverter<T>()
        {
            return null;
        }

        private class GraphiteCallbacks : GraphicalInterface.IPCBView_Graphite_Callbacks
        {
            private readonly RT_ClientServerInterface.IClient client;

            /// <summary>
            /// Holds the node item ID of the last primitive reported on the board shape layer; it
            /// stays 0 if none is reported.
            /// </summary>
            public uint BoardShapeNodeItemId { get; private set; }

            public GraphiteCallbacks(RT_ClientServerInterface.IClient client)
            {
                this.client = client;
            }

            public void OnAssignGeometryColor2D([In, MarshalAs(UnmanagedType.Interface)] RT_PCB.IPCB_Primitive argGeometryPrimitive, out byte argR, out byte argG, out byte argB, out byte argOpacity, [MarshalAs(UnmanagedType.I1)] out bool argUseThisColor)
            {
                argR = 0;
                argG = 0;
                argB = 0;
                argOpacity = 0;
                // Leaves every color zero and argUseThisColor false, so no geometry gets a color
                // override from this callback.
                argUseThisColor = false;
            }

            public void OnAssignNodeItemId([In, MarshalAs(UnmanagedType.Interface)] RT_PCB.IPCB_Primitive argNodeItemPrimitive, ref uint argNodeItemId)
            {
                // Only records the ID; argNodeItemId is passed by ref but left unchanged, so every
                // primitive keeps its assigned ID.
                if (argNodeItemPrimitive.GetState_Layer() == RT_PCB.TV6_Layer.eV6_BoardShape)
                    BoardShapeNodeItemId = argNodeItemId;
            }
        }
    }
}
