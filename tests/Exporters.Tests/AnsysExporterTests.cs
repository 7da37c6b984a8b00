/*
 * Runs the Ansys EDB exporter against a fake PCB board inside a PluginHost and checks lines of the
 * edb.def file it writes. The board is made of host objects. Its layer stack iterator walks a
 * fixed top, core and bottom stack. Its board and component iterators filter the given primitives
 * by the object set the exporter asks for. Export loads the exporter DLL, runs its command with
 * the given arguments and reads the output file. Further tests cover the options XML round trip
 * and the output file naming of the output job host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Interop;
using Melnotro.Ansys.Exporter;
using RT_ClientServerInterface;
using RT_PCB;
using Xunit;

namespace Exporters.Tests
{
    public class AnsysExporterTests
    {
        /// <summary>
        /// The board file sits in this folder, and the exporter writes Board.edb/edb.def beside it,
        /// which is where Export reads from.
        /// </summary>
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "AnsysExporterTests");

        /// <summary>
        /// The V7 layer ID is the same number as the V6 layer, so the layer lookup in Board can
        /// find the primitive's layer by either.
        /// </summary>
        private static T Primitive<T>(TObjectId kind, string netName, TV6_Layer layer) where T : class, IPCB_Primitive
        {
            var primitive = HostObject.Create<T>();
            HostObject.Answer(primitive, "GetState_ObjectID", kind);
            HostObject.Answer(primitive, "GetState_Layer", layer);
            HostObject.Answer(primitive, "GetState_V7Layer", new Basic.TV7_Layer { ID = (uint)layer });
            var net = HostObject.Create<IPCB_Net>();
            HostObject.Answer(net, "GetState_Name", netName);
            HostObject.Answer(primitive, "GetState_Net", net);
            return primitive;
        }

        /// <summary>
        /// Every track is in GND on the top layer and is 100000 units wide. In millimetres that
        /// width comes out as 0.25400, so one unit is 0.00000254 mm.
        /// </summary>
        private static IPCB_Track Track(int x1, int y1, int x2, int y2)
        {
            var track = Primitive<IPCB_Track>(TObjectId.eTrackObject, "GND", TV6_Layer.eV6_TopLayer);
            HostObject.Answer(track, "GetState_X1", x1);
            HostObject.Answer(track, "GetState_Y1", y1);
            HostObject.Answer(track, "GetState_X2", x2);
            HostObject.Answer(track, "GetState_Y2", y2);
            HostObject.Answer(track, "GetState_Width", 100000);
            return track;
        }

        /// <summary>
        /// The V7 and V6 layer IDs are both derived from one number, so they always refer to the
        /// same layer.
        /// </summary>
        private static T Layer<T>(string name, uint id) where T : class, IPCB_LayerObject
        {
            var layer = HostObject.Create<T>();
            HostObject.Answer(layer, "GetState_LayerName", name);
            HostObject.Answer(layer, "V7_LayerID", new Basic.TV7_Layer { ID = id });
            HostObject.Answer(layer, "V6_LayerID", (TV6_Layer)id);
            return layer;
        }

        /// <summary>A board of a top and a bottom layer with a dielectric between, and the given primitives.</summary>
        private static IPCB_Board Board(params IPCB_Primitive[] primitives)
        {
            // Copper of 14000 units is 0.03556 mm and the core of 600000 units is 1.524 mm. The
            // top layer's elevation is therefore 1.524 + 0.03556 = 1.55956 mm, and the core's
            // elevation is the bottom copper's 0.03556 mm.
            var top = Layer<IPCB_ElectricalLayer2>("Top", (uint)TV6_Layer.eV6_TopLayer);
            HostObject.Answer(top, "GetState_CopperThickness", 14000);
            var core = Layer<IPCB_DielectricLayer>("Core", PCB.V7_Layer.DielectricBase);
            HostObject.Answer(core, "GetState_DielectricHeight", 600000);
            HostObject.Answer(core, "GetState_DielectricConstant", 4.2);
            HostObject.Answer(core, "GetState_DielectricLossTangent", 0.02);
            var bottom = Layer<IPCB_ElectricalLayer2>("Bottom", (uint)TV6_Layer.eV6_BottomLayer);
            HostObject.Answer(bottom, "GetState_CopperThickness", 14000);
            var layers = new IPCB_LayerObject[] { top, core, bottom };

            var layerIterator = HostObject.Create<IPCB_LayerObjectIterator>();
            // SetBeforeFirst resets the index to -1 and Next advances it, returning false once it
            // passes the bottom layer. LayerObject must therefore only be read after Next has
            // returned true.
            int layerIndex = -1;
            HostObject.Answer(layerIterator, "SetBeforeFirst", args => layerIndex = -1);
            HostObject.Answer(layerIterator, "Next", args => ++layerIndex < layers.Length);
            HostObject.Answer(layerIterator, "LayerObject", args => layers[layerIndex]);
            var stack = HostObject.Create<IPCB_LayerStack>();
            HostObject.Answer(stack, "Iterator", layerIterator);

            var board = HostObject.Create<IPCB_Board>();
            HostObject.Answer(board, "GetState_FileName", Path.Combine(Folder, "Board.PcbDoc"));
            // The stack's LayerObject returns the top layer whatever layer is asked for.
            HostObject.Answer(stack, "LayerObject", args => layers[0]);
            HostObject.Answer(board, "GetState_LayerStack", stack);
            HostObject.Answer(board, "GetState_MasterStack", HostObject.Create<IPCB_MasterLayerStack2>());
            // Finds the layer name by V7 ID. First throws if the exporter asks for a layer outside
            // the three.
            HostObject.Answer(board, "LayerName", args => layers.First(l => l.V7_LayerID().ID == ((Basic.TV7_Layer)args[0]).ID).GetState_LayerName());
            // Each iterator stores the object set from AddFilter_ObjectSet. FirstPCBObject
            // restarts the enumeration over primitives of those kinds, and NextPCBObject returns
            // null at the end. The filter has to be added before FirstPCBObject, because kinds is
            // still null until then.
            HostObject.Answer(board, "BoardIterator_Create", args =>
            {
                var iterator = HostObject.Create<IPCB_BoardIterator>();
                IEnumerator<IPCB_Primitive> found = null;
                ISet<TObjectId> kinds = null;
                HostObject.Answer(iterator, "AddFilter_ObjectSet", a => kinds = ((TObjectSet)a[0]).ObjectIds);
                Func<object[], object> next = a => found.MoveNext() ? found.Current : null;
                HostObject.Answer(iterator, "FirstPCBObject", a => { found = primitives.Where(p => kinds.Contains(p.GetState_ObjectID())).GetEnumerator(); return next(a); });
                HostObject.Answer(iterator, "NextPCBObject", next);
                return iterator;
            });
            return board;
        }

        private static IPCB_Pad Pad(string name)
        {
            // The pad's net is "N" followed by its name, so pad 2 lies in net N2.
            var pad = Primitive<IPCB_Pad2>(TObjectId.ePadObject, "N" + name, TV6_Layer.eV6_TopLayer);
            HostObject.Answer(pad, "GetState_Name", name);
            HostObject.Answer(pad, "GetState_InComponent", true);
            return pad;
        }

        private static IPCB_Component Component(string designator, params IPCB_Pad[] pads)
        {
            var component = Primitive<IPCB_Component>(TObjectId.eComponentObject, null, TV6_Layer.eV6_TopLayer);
            var name = HostObject.Create<IPCB_Text>();
            HostObject.Answer(name, "GetState_Text", designator);
            HostObject.Answer(component, "GetState_Name", name);
            HostObject.Answer(component, "GetState_Pattern", "0603");
            // Gives a group iterator that works like the board iterator, but over this component's
            // pads.
            HostObject.Answer(component, "GroupIterator_Create", args =>
            {
                var iterator = HostObject.Create<IPCB_GroupIterator>();
                IEnumerator<IPCB_Primitive> found = null;
                ISet<TObjectId> kinds = null;
                HostObject.Answer(iterator, "AddFilter_ObjectSet", a => kinds = ((TObjectSet)a[0]).ObjectIds);
                Func<object[], object> next = a => found.MoveNext() ? found.Current : null;
                HostObject.Answer(iterator, "FirstPCBObject", a => { found = pads.Where(p => kinds.Contains(p.GetState_ObjectID())).GetEnumerator(); return next(a); });
                HostObject.Answer(iterator, "NextPCBObject", next);
                return iterator;
            });
            return component;
        }

        /// <summary>
        /// Uses a fresh host each time. The PCB server module returns the given board, and the
        /// command runs with the '|' separated arguments.
        /// </summary>
        private static string[] Export(IPCB_Board board, string arguments)
        {
            var host = new PluginHost();
            var server = HostObject.Create<IPCB_ServerInterface>();
            HostObject.Answer(server, "GetCurrentPCBBoard", board);
            HostObject.Answer(host.Client, "GetServerModuleByName", args => "PCB".Equals(args[0]) ? server : null);
            host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ansys.Exporter.dll"));
            host.Run("AnsysExporter:ExportPCBToAnsysEDB(" + arguments + ")");
            return File.ReadAllLines(Path.Combine(Folder, "Board.edb", "edb.def"));
        }

        [Fact]
        public void CommandWritesStackupAndJoinsTouchingTracksIntoOnePath()
        {
            // The two tracks meet at (254000, 0), so they are joined into one path. Its points are
            // (0,0), (0.64516,0) and (0.64516,0.64516) mm, since 254000 × 0.00000254 = 0.64516.
            string[] edb = Export(Board(Track(0, 0, 254000, 0), Track(254000, 0, 254000, 254000)), "NoGUIMode=true|Units=mm");

            Assert.Contains("layer 0 Top SignalLayer thickness=0.03556mm elevation=1.55956mm material=copper etch=0 color=Red", edb);
            Assert.Contains("layer 1 Core DielectricLayer thickness=1.52400mm elevation=0.03556mm material=FR4_epoxy etch=0 color=", edb);
            Assert.Contains("material FR4_epoxy kPermittivity=4.2 kDielectricLossTangent=0.02", edb);
            Assert.Contains("net GND", edb);
            Assert.Contains("path Top GND 0.25400mm 0.00000mm 0.00000mm 0.64516mm 0.00000mm 0.64516mm 0.64516mm", edb);
        }

        [Fact]
        public void ComponentKindFollowsDesignatorPrefixAndEqualPadsShareOnePadstack()
        {
            // With prefixes "R, RN", RN3 becomes a resistor. XS12 matches no prefix and becomes
            // kIO. Pins are named as designator, then "-", then pad name.
            string[] edb = Export(Board(Component("RN3", Pad("1"), Pad("2")), Component("XS12", Pad("A"))), "NoGUIMode=true|ResistorPrefixes=R, RN");

            Assert.Contains("component RN3 0603 kResistor RN3-1,RN3-2", edb);
            Assert.Contains("component XS12 0603 kIO XS12-A", edb);
            // All three pads answer the same shape, so one padstack serves them all.
            Assert.Single(edb, line => line.StartsWith("padstack "));
            Assert.Contains(edb, line => line.StartsWith("padstackinstance RN3-2 PAD N2 "));
        }

        [Fact]
        public void RoundHoleTakesItsHoleSizeAsDiameterWhateverTheStoredWidth()
        {
            var pad = Pad("1");
            HostObject.Answer(pad, "GetState_HoleType", TExtendedHoleType.eRoundHole);
            // A hole size of 300000 units gives 0.762 mm. The larger hole width is ignored for a
            // round hole.
            HostObject.Answer(pad, "GetState_HoleSize", 300000);
            HostObject.Answer(pad, "GetState_HoleWidth", 500000);

            string[] edb = Export(Board(Component("J1", pad)), "NoGUIMode=true|Units=mm");

            Assert.Contains("hole=kCircle(0.76200mm)", Assert.Single(edb, line => line.StartsWith("padstack ")));
        }

        [Fact]
        public void OptionsFileIsReadAndArgumentsOverrideIt()
        {
            var options = new AnsysExportOptions();
            options.SetLengthUnits(LengthUnit.Millimeters);
            options.SetResistorPrefixes("RN");
            string file = Path.Combine(Folder, "options.xml");
            Assert.True(options.SaveToXML(file));

            var loaded = new AnsysExportOptions();
            Assert.True(loaded.LoadFromXML(file));
            Assert.Equal(LengthUnit.Millimeters, loaded.GetLengthUnits());
            Assert.Equal("RN", loaded.GetResistorPrefixes());
            // A value that was never set keeps its default of "C" after loading.
            Assert.Equal("C", loaded.GetCapacitorPrefixes());

            // An unknown unit makes the load fail, and the values loaded before stay unchanged. A
            // missing file also gives false.
            File.WriteAllText(file, "<AnsysExportOptions><Units>Feet</Units></AnsysExportOptions>");
            Assert.False(loaded.LoadFromXML(file));
            Assert.Equal("RN", loaded.GetResistorPrefixes());
            Assert.False(loaded.LoadFromXML(Path.Combine(Folder, "missing.xml")));
        }

        [Fact]
        public void OutputJobNamesTheEdbAfterTheBoardOrTheExplicitName()
        {
            var host = new OutputJobHost();
            host.Initialize(null, "", "/boards/Main.PcbDoc");
            // The output takes the board's folder and base name with an .edb extension. An
            // explicit name replaces only the base name.
            Assert.Equal("/boards/Main.edb", host.GetOutputFileName(0));
            host.SetExplicitTargetFileName("Out");
            Assert.Equal("/boards/Out.edb", host.GetOutputFileName(0));
        }
    }
}
