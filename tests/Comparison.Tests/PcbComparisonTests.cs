/*
 * Runs the PCB comparer against fake host boards and checks the changes it finds, what it draws,
 * and the files it writes. The constructor wires one client. Opening a document by path returns
 * the board registered under that path, and opening a new document returns a shared Changes board
 * whose added objects collect in drawn. Exporting writes a small file at the requested path, and
 * closing is counted. Board() registers each board with a two-layer stack and an iterator over the
 * primitives it is given. Each test registers a base and a target board, then compares their
 * documents.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Basic;
using Interop;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Contracts.Implementation;
using Melnotro.Comparison.Contracts.Report;
using Newtonsoft.Json.Linq;
using PCBInterfaces;
using Rt_LayerStackManager.Interfaces;
using RT_ClientServerInterface;
using RT_PCB;
using RT_Workspace;
using Xunit;

namespace Comparison.Tests
{
    /// <summary>
    /// Each test interface joins a host primitive interface with IPCB_Primitive3, so a single fake
    /// answers calls made through either one.
    /// </summary>
    public interface ITestTrack : IPCB_Track, IPCB_Primitive3 { }

    public interface ITestVia : IPCB_Via, IPCB_Primitive3 { }

    public interface ITestOutline : IPCB_BoardOutline, IPCB_Primitive3 { }

    public interface ITestRegion : IPCB_Region, IPCB_Primitive3 { }

    /// <summary>
    /// The fake server answers both as the PCB server and as the layer stack manager.
    /// </summary>
    public interface ITestPcbServer : IPCB_ServerInterface, ILayerStackManager { }

    public class PcbComparisonTests
    {
        private readonly IClient client = HostObject.Create<IClient>();
        /// <summary>
        /// Boards by file path; Board() fills it, and the client's open answer reads from it.
        /// </summary>
        private readonly Dictionary<string, IPCB_Board2> boards = new Dictionary<string, IPCB_Board2>();
        /// <summary>
        /// Objects the comparer adds to the Changes board.
        /// </summary>
        private readonly List<IPCB_Primitive> drawn = new List<IPCB_Primitive>();
        /// <summary>
        /// Mechanical layers by index, created on first request and then reused, so the test can
        /// look up the same layer object the comparer drew on.
        /// </summary>
        private readonly Dictionary<int, IPCB_MechanicalLayer> mechanicalLayers = new Dictionary<int, IPCB_MechanicalLayer>();
        /// <summary>
        /// Path of the last graphite export; stays null until an export happens.
        /// </summary>
        private string exported;
        /// <summary>
        /// Number of CloseDocument calls.
        /// </summary>
        private int closed;

        public PcbComparisonTests()
        {
            var server = HostObject.Create<ITestPcbServer>();
            var graphite = HostObject.Create<GraphicalInterface.IPCBView_Graphite>();
            // Writes a small file at the path given as the second argument, so that file checks
            // find it, and records that path.
            HostObject.Answer(graphite, "ExportToGraphite", args => { exported = (string)args[1]; File.WriteAllText(exported, "graphite"); return null; });
            HostObject.Answer(server, "GetState_GraphiteView", graphite);
            HostObject.Answer(client, "GetServerModuleByName", args => server);
            // Looks up the board by the path in the second argument; a path that was never
            // registered throws KeyNotFoundException from the dictionary.
            HostObject.Answer(client, "OpenDocumentShowOrHide", args => Document(boards[(string)args[1]]));
            var changesBoard = Board("Changes");
            // Only the Changes board records the objects added to it.
            HostObject.Answer(changesBoard, "AddPCBObject", args => { drawn.Add((IPCB_Primitive)args[0]); return null; });
            HostObject.Answer(client, "OpenNewDocument", args => Document(changesBoard));
            HostObject.Answer(client, "CloseDocument", args => closed++);
        }

        /// <summary>
        /// Wraps a board in a PCB document whose GetIBoard returns it.
        /// </summary>
        private static IServerDocument Document(IPCB_Board2 board)
        {
            var document = HostObject.Create<IPCBDocumentInterface>();
            HostObject.Answer(document, "GetIBoard", board);
            return document;
        }

        /// <summary>
        /// One mechanical-layer fake serves for every layer, with the given id and name.
        /// </summary>
        private static IPCB_LayerObject Layer(uint id, string name)
        {
            var layer = HostObject.Create<IPCB_MechanicalLayer>();
            HostObject.Answer(layer, "V7_LayerID", new TV7_Layer { ID = id });
            HostObject.Answer(layer, "GetState_LayerName", name);
            return layer;
        }

        /// <summary>A board with a top and a bottom layer whose iterator lets through the kinds asked for.</summary>
        private IPCB_Board2 Board(string path, params IPCB_Primitive[] primitives)
        {
            var board = HostObject.Create<IPCB_Board2>();
            var stack = HostObject.Create<IPCB_MasterLayerStack2>();
            HostObject.Answer(stack, "Iterator", args =>
            {
                // Each Iterator call starts a new queue, so the stack can be walked more than
                // once. Next moves to Top Layer (1), then Bottom Layer (32), then returns false
                // with LayerObject null.
                var layers = new Queue<IPCB_LayerObject>(new[] { Layer(1, "Top Layer"), Layer(32, "Bottom Layer") });
                var iterator = HostObject.Create<IPCB_LayerIterator>();
                IPCB_LayerObject current = null;
                HostObject.Answer(iterator, "Next", a => (current = layers.Count > 0 ? layers.Dequeue() : null) != null);
                HostObject.Answer(iterator, "LayerObject", a => current);
                return iterator;
            });
            // Layers created on request are named "Layer " followed by their id.
            HostObject.Answer(stack, "CreateLayer", args => Layer(((TV7_Layer)args[0]).ID, "Layer " + ((TV7_Layer)args[0]).ID));
            // Each mechanical index maps to one cached layer whose id is a fixed base plus the
            // index and whose name is "Mechanical " followed by the index.
            HostObject.Answer(stack, "GetMechanicalLayer", args => mechanicalLayers.TryGetValue((int)args[0], out var l) ? l
                : mechanicalLayers[(int)args[0]] = (IPCB_MechanicalLayer)Layer(0x01020000u + (uint)(int)args[0], "Mechanical " + args[0]));
            HostObject.Answer(board, "GetState_MasterStack", stack);
            HostObject.Answer(board, "GetState_FileName", path);
            var outline = HostObject.Create<ITestOutline>();
            HostObject.Answer(outline, "GetState_ObjectID", TObjectId.eBoardOutlineObject);
            HostObject.Answer(outline, "GetState_DescriptorString", "Board Shape");
            // Every board reports an outline with the descriptor Board Shape.
            HostObject.Answer(board, "GetState_BoardOutline", outline);
            HostObject.Answer(board, "BoardIterator_Create", args =>
            {
                // The iterator keeps the object kinds from the last filter. FirstPCBObject
                // restarts over the board's primitives of those kinds, or over all of them when no
                // filter was set, and First and Next both give null once the primitives run out.
                var iterator = HostObject.Create<IPCB_BoardIterator>();
                IEnumerator<IPCB_Primitive> items = null;
                ISet<TObjectId> kinds = null;
                IPCB_Primitive Next() => items.MoveNext() ? items.Current : null;
                HostObject.Answer(iterator, "AddFilter_ObjectSet", a => kinds = ((RT_PCB.TObjectSet)a[0]).ObjectIds);
                // The assignment inside the condition is never null; it only lets the enumerator
                // be reset within a single expression.
                HostObject.Answer(iterator, "FirstPCBObject", a => (items = primitives.Where(p => kinds == null || kinds.Contains(p.GetState_ObjectID())).GetEnumerator()) != null ? Next() : null);
                HostObject.Answer(iterator, "NextPCBObject", a => Next());
                return iterator;
            });
            // A later Board call with the same path replaces the earlier board.
            boards[path] = board;
            return board;
        }

        /// <summary>
        /// Every primitive sits on the bottom layer. Replicate returns a new fake whose local id is
        /// 100 higher, so the comparer's copies can be told apart: via 4's copy is 104.
        /// </summary>
        private static T Primitive<T>(TObjectId objectId, uint localId) where T : class, IPCB_Primitive, IPCB_Primitive3
        {
            var primitive = HostObject.Create<T>();
            HostObject.Answer(primitive, "GetState_ObjectID", objectId);
            HostObject.Answer(primitive, "GetLocalUniqueID", localId);
            HostObject.Answer(primitive, "GetState_Layer", TV6_Layer.eV6_BottomLayer);
            HostObject.Answer(primitive, "Replicate", args => Primitive<T>(objectId, localId + 100));
            return primitive;
        }

        private static ITestTrack Track(uint localId, int x1)
        {
            var track = Primitive<ITestTrack>(TObjectId.eTrackObject, localId);
            HostObject.Answer(track, "GetState_X1", x1);
            return track;
        }

        private static ITestVia Via(uint localId, int size)
        {
            // Size is in the host's internal units; 300000 shows as 30mil.
            var via = Primitive<ITestVia>(TObjectId.eViaObject, localId);
            HostObject.Answer(via, "GetState_Size", size);
            return via;
        }

        private static ITestRegion Region(uint localId, long area)
        {
            // Area is in internal units; 100000000 shows as 1 sq. mil.
            var region = Primitive<ITestRegion>(TObjectId.eRegionObject, localId);
            HostObject.Answer(region, "GetState_Area", area);
            return region;
        }

        /// <summary>
        /// The workspace document the comparer receives, with its full path, bare file name and the
        /// kind PCB.
        /// </summary>
        private static IDocument Document(string path)
        {
            var document = HostObject.Create<IDocument>();
            HostObject.Answer(document, "DM_FullPath", path);
            HostObject.Answer(document, "DM_FileName", Path.GetFileName(path));
            HostObject.Answer(document, "DM_DocumentKind", "PCB");
            return document;
        }

        /// <summary>
        /// Plain settable parameters; the tests set only OutputPath.
        /// </summary>
        private class Parameters : IComparisonParameters
        {
            public string ProjectPath { get; set; }
            public string BaseProjectPath { get; set; }
            public string DocumentPath { get; set; }
            public string BaseDocumentPath { get; set; }
            public string OutputPath { get; set; }
            public ComparisonKind ComparisonKind { get; set; }
            public DocumentKind DocumentKind { get; set; }
        }

        [Fact]
        public void TwoBoardsCompareToChangedObjectsDrawnOnComparisonLayersAndExportedWithMetadata()
        {
            var folder = SchDocuments.NewFolder();
            // Track 1 is the same on both boards, track 2 is only in the base and track 3 only in
            // the target; vias 4 and 5 differ in both id and size.
            Board("Base.PcbDoc", Track(1, 0), Track(2, 500), Via(4, 300000));
            Board("Target.PcbDoc", Track(1, 0), Track(3, 900), Via(5, 400000));
            var environment = new Environment(client, SchDocuments.Logger(new List<string>()));

            var changes = (DocumentChanges)Melnotro.Comparison.Pcb.Factory.CreateComparer(environment, new Parameters { OutputPath = folder })
                .Compare(Document("Base.PcbDoc"), Document("Target.PcbDoc"));

            Assert.Equal(ChangesKind.NotChanged, changes.GetChangesKind("1"));
            Assert.Equal(ChangesKind.Removed, changes.GetChangesKind("2"));
            Assert.Equal(ChangesKind.Added, changes.GetChangesKind("3"));
            // Via 5 counts as Updated, matched with base via 4 despite the different ids, and its
            // kind is read under the target's handle.
            Assert.Equal(ChangesKind.Updated, changes.GetChangesKind("5"));
            var objects = changes.Differences.PropertyDifferences.OfType<CollectionPropertyDifference>().Single(d => d.DisplayText == "Objects").Items;
            var via = objects.Single(o => o.Handle == "5");
            var size = via.PropertyDifferences.OfType<SimplePropertyDifference>().Single();
            // 300000 and 400000 units show as 30mil and 40mil, which is 10000 units per mil.
            Assert.Equal(("Shape.Size", "30mil", "40mil"), (size.DisplayText, size.OldValueStr, size.NewValueStr));
            // The via's drawn objects are the replicas 104 and 105, that is 4 and 5 plus 100.
            Assert.Equal(new[] { 104 }, via.Primitives_Base);
            Assert.Equal(new[] { 105 }, via.Primitives_Target);
            // Both sides sit on the bottom layer, id 32.
            Assert.Equal((32, 32), (via.LayerId_Base, via.LayerId_Target));
            // The removed track is drawn on the bottom layer's "removed" mechanical layer.
            var removedLayer = mechanicalLayers[128 + 1 * 4 + 1];
            // The index 128 + 1*4 + 1 = 133 is where the test expects the removed track's replica
            // 102 to be drawn: the bottom layer is second in the stack, and Removed is second of
            // each layer's four kinds as the metadata lists them.
            Assert.Equal(removedLayer.V7_LayerID().ID, drawn.OfType<ITestTrack>().Single(p => p.GetLocalUniqueID() == 102).GetState_V7Layer().ID);

            // The export file is PcbChanges.graphite inside the output folder.
            Assert.Equal(Path.Combine(folder, "PcbChanges.graphite"), exported);
            // The outputs list the graphite data first, then PcbChanges.meta beside it.
            Assert.Equal(new[] { (FileFormat.GraphiteData, exported), (FileFormat.GraphiteMetadata, Path.Combine(folder, "PcbChanges.meta")) }, changes.Outputs.Select(o => (o.Item1, o.Item2)).ToArray());
            var layers = JObject.Parse(File.ReadAllText(Path.Combine(folder, "PcbChanges.meta")))["Layers"];
            // Four metadata layers refer to Top Layer (id 1): its Added, Removed, ModifiedBase and
            // ModifiedTarget layers, in that order.
            Assert.Equal(new[] { "Top Layer-Added", "Top Layer-Removed", "Top Layer-ModifiedBase", "Top Layer-ModifiedTarget" },
                layers.Where(l => (int)l["ReferenceLayerId"] == 1).Select(l => (string)l["Name"]));
            Assert.Equal(13, layers.Count());
        }

        [Fact]
        public void ARegionsChangedAreaIsShownInSquareMils()
        {
            Board("Base.PcbDoc", Region(6, 100000000));
            // Regions 6 and 7 are matched as one updated object, read under the target's handle 7.
            Board("Target.PcbDoc", Region(7, 400000000));
            var environment = new Environment(client, SchDocuments.Logger(new List<string>()));

            var changes = (DocumentChanges)Melnotro.Comparison.Pcb.Factory.CreateComparer(environment, new Parameters { OutputPath = SchDocuments.NewFolder() })
                .Compare(Document("Base.PcbDoc"), Document("Target.PcbDoc"));

            var objects = changes.Differences.PropertyDifferences.OfType<CollectionPropertyDifference>().Single(d => d.DisplayText == "Objects").Items;
            var area = objects.Single(o => o.Handle == "7").PropertyDifferences.OfType<SimplePropertyDifference>().Single();
            // 100000000 shows as 1 sq. mil and 400000000 as 4, so one square mil is 10000 × 10000
            // units.
            Assert.Equal(("Area", "1sq. mil", "4sq. mil"), (area.DisplayText, area.OldValueStr, area.NewValueStr));
        }

        [Fact]
        public void AMissingOutputFolderFailsAfterTheBoardsAreClosed()
        {
            Board("Base.PcbDoc", Track(1, 0));
            // The two boards are identical, so only the output folder can make Compare fail.
            Board("Target.PcbDoc", Track(1, 0));
            var environment = new Environment(client, SchDocuments.Logger(new List<string>()));
            var comparer = Melnotro.Comparison.Pcb.Factory.CreateComparer(environment, new Parameters { OutputPath = "/no/such/folder" });

            // A missing output folder throws DirectoryNotFoundException.
            Assert.Throws<DirectoryNotFoundException>(() => comparer.Compare(Document("Base.PcbDoc"), Document("Target.PcbDoc")));
            // Both opened boards were closed before the exception surfaced, and nothing was
            // exported.
            Assert.Equal(2, closed);
            Assert.Null(exported);
            // An added board, with no base, is compared as far as the folder check too.
            Assert.Throws<DirectoryNotFoundException>(() => comparer.Compare(null, Document("Target.PcbDoc")));
        }
    }
}
