/*
 * Tests the power-network analyzer's setups: saving a setup to a .pdna file and loading it back,
 * building one from a template file, and how the UI parts react to changes. Boards, nets,
 * components, pads and vias are HostObject fakes, each answering named getter calls with a fixed
 * value or with a function of the call's arguments. OpenInHost and FocusProject give a PluginHost
 * answers so that code asking the host for the PCB server or the workspace reaches these fakes. A
 * loaded setup can then resolve the same board object by its path. The remaining tests cover a
 * legend's copy and translate, the controller's unsaved mark, and whether the main panel follows
 * board selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Interop;
using PDNA.DataModel;
using PDNAnalyzer;
using PDNAnalyzer.Common;
using PDNAnalyzer.Implementation.Controllers;
using PDNAnalyzer.Implementation.View;
using PDNAnalyzer.Source_Code;
using Melnotro.Outpost.Addins.Dxp.Interfaces.DXPEnums;
using PDNAnalyzer.Data.Settings;
using PDNAnalyzer.Serialization;
using RT_ClientServerInterface;
using RT_PCB;
using Xunit;

namespace Simulation.Tests
{
    public partial class PdnaConfigurationTests
    {
        /// <summary>
        /// xUnit creates a new class instance for every test, so each test gets its own GUID
        /// folder. Each test creates it with Directory.CreateDirectory before writing files there.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "pdna-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// A board of three nets: U1 feeds VIN, R1 joins VIN to VOUT, U2 draws from VOUT; all return on GND.
        /// With vias, VIN has two and VOUT and GND one each, 10 mil drills.
        /// </summary>
        private IPCB_Board Board(string fileName, bool vias = false)
        {
            // Holds what the board iterator can return: nets, components and vias. Pads are not
            // added here; they are reached only through their component's group iterator.
            var primitives = new List<IPCB_Primitive>();
            var nets = new Dictionary<string, IPCB_Net>();
            foreach (string name in new[] { "VIN", "VOUT", "GND" })
            {
                var net = HostObject.Create<IPCB_Net>();
                Answer(net, TObjectId.eNetObject, "net-" + name);
                HostObject.Answer(net, "GetState_Name", name);
                nets[name] = net;
                primitives.Add(net);
            }

            // Each tuple is a designator, the net on pin 1 and the net on pin 2. For example, R1
            // has pin 1 on VIN and pin 2 on VOUT, which is the path from U1's VIN to U2's VOUT.
            foreach (var part in new[] { ("U1", "VIN", "GND"), ("R1", "VIN", "VOUT"), ("U2", "VOUT", "GND") })
            {
                var component = HostObject.Create<IPCB_Component>();
                Answer(component, TObjectId.eComponentObject, "comp-" + part.Item1);
                var designator = HostObject.Create<IPCB_Text>();
                HostObject.Answer(designator, "GetState_Text", part.Item1);
                // The component's name getter returns a text object whose text is the designator,
                // not a plain string.
                HostObject.Answer(component, "GetState_Name", designator);
                var pads = new List<IPCB_Primitive>();
                foreach (var pin in new[] { ("1", part.Item2), ("2", part.Item3) })
                {
                    var pad = HostObject.Create<IPCB_Pad>();
                    Answer(pad, TObjectId.ePadObject, "pad-" + part.Item1 + "-" + pin.Item1);
                    HostObject.Answer(pad, "GetState_Name", pin.Item1);
                    HostObject.Answer(pad, "GetState_Net", nets[pin.Item2]);
                    pads.Add(pad);
                }
                // The answer is a function, so every GroupIterator_Create call returns a new
                // iterator with its own filter and position.
                HostObject.Answer(component, "GroupIterator_Create", args => Iterator<IPCB_GroupIterator>(pads));
                primitives.Add(component);
            }

            // VIN is listed twice, which gives it two vias. With vias off, the loop runs over an
            // empty array.
            foreach (string net in vias ? new[] { "VIN", "VIN", "VOUT", "GND" } : new string[0])
            {
                var via = HostObject.Create<IPCB_Via>();
                // The via's id and X location come from primitives.Count at the time it is added,
                // so each via is distinct. The 3 nets and 3 components make the first via "via-6"
                // at X 60000, the next "via-7" at X 70000, and so on.
                Answer(via, TObjectId.eViaObject, "via-" + primitives.Count);
                HostObject.Answer(via, "GetState_Net", nets[net]);
                HostObject.Answer(via, "GetState_XLocation", 10000 * primitives.Count);
                HostObject.Answer(via, "GetState_HoleSize", 100000);
                primitives.Add(via);
            }

            var board = HostObject.Create<IPCB_Board>();
            HostObject.Answer(board, "GetState_FileName", Path.Combine(folder, fileName));
            HostObject.Answer(board, "BoardIterator_Create", args => Iterator<IPCB_BoardIterator>(primitives));
            return board;
        }

        private static void Answer(IPCB_Primitive primitive, TObjectId objectId, string uniqueId)
        {
            // The object id is what the fake iterators' filters match on; the unique id tells
            // primitives apart.
            HostObject.Answer(primitive, "GetState_ObjectID", objectId);
            HostObject.Answer(primitive, "GetState_UniqueId", uniqueId);
        }

        /// <summary>
        /// Fakes an iterator over primitives. AddFilter_ObjectSet adds object ids to the filter;
        /// calls add up, so two calls widen the set. FirstPCBObject takes a snapshot of the
        /// matching primitives in list order and returns the first one, or null when nothing
        /// matches, including when no filter was added. NextPCBObject needs FirstPCBObject to have
        /// run first, because found is null until then.
        /// </summary>
        private static T Iterator<T>(List<IPCB_Primitive> primitives) where T : class, IPCB_AbstractIterator
        {
            var iterator = HostObject.Create<T>();
            var filter = new List<TObjectId>();
            List<IPCB_Primitive> found = null;
            int index = 0;
            HostObject.Answer(iterator, "AddFilter_ObjectSet", args => { filter.AddRange(((TObjectSet)args[0]).GetValues()); return null; });
            HostObject.Answer(iterator, "FirstPCBObject", args =>
            {
                found = primitives.Where(x => filter.Contains(x.GetState_ObjectID())).ToList();
                index = 0;
                return found.FirstOrDefault();
            });
            // Advances through the snapshot and returns null past its end. With three found, the
            // calls return items 1 and 2, then null.
            HostObject.Answer(iterator, "NextPCBObject", args => ++index < found.Count ? found[index] : null);
            return iterator;
        }

        /// <summary>The host hands the board open at a path to whoever asks the PCB server for it.</summary>
        private static void OpenInHost(IPCB_Board board)
        {
            var host = new PluginHost();
            var pcbServer = HostObject.Create<IPCB_ServerInterface>();
            // Only the exact path of this board gets the board back; any other path gets null.
            HostObject.Answer(pcbServer, "GetPCBBoardByPath", args => (string)args[0] == board.GetState_FileName() ? board : null);
            HostObject.Answer(host.Client, "GetServerModuleByName", args => (string)args[0] == "PCB" ? pcbServer : null);
        }

        private static TerminalModel Terminal(SimulatorManager simulator, string designator, string net)
        {
            ComponentObject component = simulator.Components.Single(x => x.Designator == designator);
            // Single throws unless exactly one component has the designator. The terminal is built
            // for that component on the named net, with null as the third argument.
            return TerminalModelUtils.CreateTerminalModel(simulator.GetNetObject(net), component, null);
        }

        [Fact]
        public void SavedSetupLoadsOntoTheOpenBoard()
        {
            Directory.CreateDirectory(folder);
            IPCB_Board board = Board("Main.PcbDoc");
            OpenInHost(board);
            // CurrentTemplateFile is where SaveSimulatorManagerToFile writes, and the same path is
            // loaded below.
            var simulator = new SimulatorManager(board) { Name = "Rails", CurrentTemplateFile = Path.Combine(folder, "Rails.pdna") };
            var input = new NetworkModel { Name = "VIN" };
            input.AddPowerNet(simulator.GetNetObject("VIN"));
            input.AddGroundNet(simulator.GetNetObject("GND"));
            input.PinModels.Add(new BatterySourceModel { VoltageParameter = 5, ResistanceParameter = 0.01, PowerTerminal = Terminal(simulator, "U1", "VIN"), GroundTerminal = Terminal(simulator, "U1", "GND") });
            var output = new NetworkModel { Name = "VOUT" };
            output.AddPowerNet(simulator.GetNetObject("VOUT"));
            output.PinModels.Add(new CurrentLoadModel { LoadCurrentParameter = 1.5, MinVoltageCriteria = 3.1, PowerTerminal = Terminal(simulator, "U2", "VOUT"), GroundTerminal = Terminal(simulator, "U2", "GND") });
            simulator.Networks.Add(input);
            simulator.Networks.Add(output);
            // The regulator holds references to the input and output network objects. After
            // loading, these must be the very objects found in loaded.Networks, which the
            // assertions check with Assert.Same.
            simulator.VoltageRegulators.Add(new LinearVRMModel { InNetwork = input, OutNetwork = output, VoltageParameter = 3.3, InTerminal = Terminal(simulator, "R1", "VIN"), OutTerminal = Terminal(simulator, "R1", "VOUT"), RefTerminal = Terminal(simulator, "U1", "GND") });
            simulator.Settings.Conductors.ViaWallThickness = 0.7;
            // The setup file already exists, empty, when the save runs.
            File.WriteAllText(simulator.CurrentTemplateFile, "");

            Assert.True(LoadSaveUtils.SaveSimulatorManagerToFile(simulator));
            SimulatorManager loaded = new PDNASerializtionService().LoadSimulatorFromFile(simulator.CurrentTemplateFile);

            Assert.Equal("Rails", loaded.Name);
            // The loaded setup holds the same board object, obtained through the host's PCB server
            // by the saved path that OpenInHost answers.
            Assert.Same(board, loaded.Board);
            Assert.Equal(new[] { "VIN", "VOUT" }, loaded.Networks.Select(x => x.Name));
            var source = Assert.IsType<BatterySourceModel>(loaded.Networks[0].PinModels.Single());
            Assert.Equal(5, source.VoltageParameter);
            Assert.Same(loaded.GetNetObject("VIN"), source.PowerTerminal.Net);
            Assert.Same(loaded.Components.Single(x => x.Designator == "U1"), source.PowerTerminal.Component);
            // Pad "1" of U1 is the one on VIN, so the restored power terminal has that single pin.
            Assert.Equal("1", source.PowerTerminal.Pins.Single().Designator);
            Assert.Equal(1.5, Assert.IsType<CurrentLoadModel>(loaded.Networks[1].PinModels.Single()).LoadCurrentParameter);
            var regulator = Assert.IsType<LinearVRMModel>(loaded.VoltageRegulators.Single());
            Assert.Same(loaded.Networks[0], regulator.InNetwork);
            Assert.Same(loaded.Networks[1], regulator.OutNetwork);
            Assert.Equal(0.7, loaded.Settings.Conductors.ViaWallThickness);
        }

        [Fact]
        public void RegulatorWithoutItsNetworksIsDroppedOnLoad()
        {
            Directory.CreateDirectory(folder);
            IPCB_Board board = Board("Main.PcbDoc");
            OpenInHost(board);
            var simulator = new SimulatorManager(board) { Name = "Lone" };
            // The regulator's input network, "Gone", is never added to simulator.Networks, and it
            // has no output network. A regulator saved like this is absent after loading.
            simulator.VoltageRegulators.Add(new SwitchedModeVRMModel { InNetwork = new NetworkModel { Name = "Gone" }, InPlusTerminal = Terminal(simulator, "U1", "VIN"),
                InMinusTerminal = Terminal(simulator, "U1", "GND"), OutPlusTerminal = Terminal(simulator, "U2", "VOUT"), OutMinusTerminal = Terminal(simulator, "U2", "GND") });
            string file = Path.Combine(folder, "Lone.pdna");

            new PDNASerializtionService().SaveSimulatorToFile(simulator, file, false);

            Assert.Empty(new PDNASerializtionService().LoadSimulatorFromFile(file).VoltageRegulators);
        }

        [Fact]
        public void RegulatorAmongANetworksPinModelsIsSavedAndLoaded()
        {
            Directory.CreateDirectory(folder);
            IPCB_Board board = Board("Main.PcbDoc");
            OpenInHost(board);
            var simulator = new SimulatorManager(board) { Name = "Rails" };
            var network = new NetworkModel { Name = "VIN" };
            // This regulator sits in a network's pin models rather than in VoltageRegulators, and
            // it must come back from the file in the same place.
            network.PinModels.Add(new LinearVRMModel { VoltageParameter = 3.3, InTerminal = Terminal(simulator, "R1", "VIN"), OutTerminal = Terminal(simulator, "R1", "VOUT"), RefTerminal = Terminal(simulator, "U1", "GND") });
            simulator.Networks.Add(network);
            string file = Path.Combine(folder, "Rails.pdna");

            new PDNASerializtionService().SaveSimulatorToFile(simulator, file, false);

            var regulator = Assert.IsType<LinearVRMModel>(new PDNASerializtionService().LoadSimulatorFromFile(file).Networks.Single().PinModels.Single());
            Assert.Equal(3.3, regulator.VoltageParameter);
        }

        [Fact]
        public void FileThatIsNoSetupFailsToLoad()
        {
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Broken.pdna");
            // A short byte sequence that is not a saved setup. Loading it must throw a plain
            // Exception with exactly this message.
            File.WriteAllBytes(file, new byte[] { 4, 3, 0, 0, 0, (byte)'a', (byte)'b', (byte)'c' });

            Assert.Equal("Can not load file", Assert.Throws<Exception>(() => new PDNASerializtionService().LoadSimulatorFromFile(file)).Message);
        }

        /// <summary>
        /// Writes a single-quoted JSON template named rail.pidc_config, so setups built from it are
        /// named "rail". Its board path is "/designs/" plus boardFile. passiveGroups goes in just
        /// before ViaWallThickness, so a non-empty value must end with a comma and a space.
        /// </summary>
        private string Template(string boardFile, string passiveGroups = "")
        {
            string file = Path.Combine(folder, "rail.pidc_config");
            File.WriteAllText(file, "{ 'BoardFile': '/designs/" + boardFile + "', 'SourcePowerNet': 'VIN', 'LoadPowerNet': 'VOUT', 'GroundNet': 'GND', " +
                "'SourceModel': { 'PowerComponent': 'U1', 'GroundComponent': 'U1', 'SourceProperties': { 'MinDCVoltage': 5, 'MaxResistance': 0.02 } }, " +
                "'LoadModels': [ { 'PowerComponent': 'U2', 'GroundComponent': 'U2', 'LoadProperties': { 'UseCurrent': true, 'MaxDCCurrent': 2 } } ], " +
                passiveGroups + "'ViaWallThickness': 0.5 }");
            return file;
        }

        [Fact]
        public void TemplateBuildsNetworkAlongThePathFromSourceToLoad()
        {
            Directory.CreateDirectory(folder);
            IPCB_Board board = Board("Main.PcbDoc");

            // The template names "/designs/main.pcbdoc" while the board is Main.PcbDoc in the temp
            // folder, and it is still accepted. So the board check here ignores both the folder
            // and letter case.
            SimulatorManager simulator = new ConfigSerializationService().LoadFromFile(Template("main.pcbdoc"), board);

            Assert.Equal("rail", simulator.Name);
            NetworkModel network = simulator.Networks.Single();
            Assert.Equal("VIN", network.Name);
            // The network is named after the source power net. It spans VIN and VOUT because R1
            // joins them on the path from U1 to U2.
            Assert.Equal(new[] { "VIN", "VOUT" }, network.PowerNets.Select(x => x.Name));
            Assert.Equal(new[] { "GND" }, network.GroundNets.Select(x => x.Name));
            // The pin models come in the order passive, source, load. The passive is R1, the
            // component found between the two power nets.
            var passive = Assert.IsType<PassiveModel>(network.PinModels[0]);
            Assert.Equal("R1", passive.PowerTerminal.Component.Designator);
            Assert.Equal(5, Assert.IsType<BatterySourceModel>(network.PinModels[1]).VoltageParameter);
            var load = Assert.IsType<CurrentLoadModel>(network.PinModels[2]);
            Assert.Equal("VOUT", load.PowerTerminal.Net.Name);
            // U2's pad "1" is the one on VOUT.
            Assert.Equal("1", load.PowerTerminal.Pins.Single().Designator);
            Assert.Equal(0.5, simulator.Settings.Conductors.ViaWallThickness);
        }

        [Fact]
        public void TemplatePassiveGroupsReplaceThePassivesFoundOnThePath()
        {
            Directory.CreateDirectory(folder);
            // One group holding one entry for R1 between VIN and VOUT. It disables the passive and
            // sets its resistance to 0.1, in place of the passive found on the path.
            string groups = "'PassiveGroups': [ [ { 'Enable': false, 'Resistance': 0.1, 'PinModel': { 'PowerNet': 'VIN', 'GroundNet': 'VOUT', 'PowerComponent': 'R1' } } ] ], ";

            SimulatorManager simulator = new ConfigSerializationService().LoadFromFile(Template("Main.PcbDoc", groups), Board("Main.PcbDoc"));

            var passive = simulator.Networks.Single().PinModels.OfType<PassiveModel>().Single();
            Assert.False(passive.Enable);
            Assert.Equal(0.1, passive.Resistance);
        }

        [Fact]
        public void TemplateOfAnotherBoardIsRefused()
        {
            Directory.CreateDirectory(folder);

            // Here the template's file name differs from the board's, not only in case, so loading
            // throws, and the message names the template's board file.
            var error = Assert.Throws<Exception>(() => new ConfigSerializationService().LoadFromFile(Template("Other.PcbDoc"), Board("Main.PcbDoc")));

            Assert.Contains("Other.PcbDoc", error.Message);
        }

        [Fact]
        public void MovedCopyOfALegendLeavesTheOriginalInPlace()
        {
            var legend = new PDNAnalyzer.Data.JsonColorLegend { Name = "Voltage" };
            legend.Vertices.Add(new List<int> { 10, 20, 0 });
            legend.Texts.Add(new PDNAnalyzer.Data.JsonText { X = 1, Y = 2, Z = 3 });

            // The copy is translated and the original is not. After the translate, the original's
            // vertex and text still hold their first values, which shows the copy does not share
            // those lists or objects with it.
            var moved = new PDNAnalyzer.Data.JsonColorLegend(legend);
            moved.Translate(5, -5, 1);

            // Translating by (5, -5, 1) moves vertex (10, 20, 0) to (15, 15, 1) and text (1, 2, 3)
            // to (6, -3, 4).
            Assert.Equal(new[] { 15, 15, 1 }, moved.Vertices[0]);
            Assert.Equal(new[] { 6, -3, 4 }, new[] { moved.Texts[0].X, moved.Texts[0].Y, moved.Texts[0].Z });
            Assert.Equal(new[] { 10, 20, 0 }, legend.Vertices[0]);
            Assert.Equal(1, legend.Texts[0].X);
            // The untouched original, which has no colors, still serializes with an empty Colors
            // array.
            Assert.StartsWith("{\"name\" :{\"Colors\":[]", legend.ToJsonString());
        }

        [Fact]
        public void ControllerMarksAChangedSetupAsUnsaved()
        {
            Directory.CreateDirectory(folder);
            var simulator = new SimulatorManager(Board("Main.PcbDoc")) { CurrentTemplateFile = Path.Combine(folder, "Rails.pdna") };
            File.WriteAllText(simulator.CurrentTemplateFile, "{}");
            var view = new MainView();
            // The controller is not stored in a variable; constructing it is what links the view
            // to the simulator.
            new SimulatorController(view, simulator);

            // After TemplateModified is set, the view shows the template's file name without its
            // extension, followed by " *": "Rails.pdna" becomes "Rails *".
            simulator.TemplateModified = true;

            Assert.Equal("Rails *", view.CurrentTemplate);
        }

        [Fact]
        public void PanelFollowsTheSelectedBoardUnlessASimulationRuns()
        {
            Directory.CreateDirectory(folder);
            IPCB_Board first = Board("First.PcbDoc"), second = Board("Second.PcbDoc");
            var host = new PluginHost();
            HostObject.Answer(host.Client, "GetProductVersion", "16.0.8");
            var pcbServer = HostObject.Create<IPCB_ServerInterface>();
            // Any path other than the first board's loads the second board.
            HostObject.Answer(pcbServer, "LoadPCBBoardByPath", args => (string)args[0] == first.GetState_FileName() ? first : second);
            HostObject.Answer(host.Client, "GetServerModuleByName", args => pcbServer);
            FocusProject(host);
            // The panel is created only after FocusProject, so the host already answers with a
            // workspace and focused project.
            var panel = new SelvenoPIDCMainPanel();

            // A selection of the first board's document makes the panel's simulator manager use
            // that board.
            panel.ReceiveNotification(Selected(first.GetState_FileName()));
            Assert.Same(first, panel.SimulatorManager.Board);

            // While a simulation runs, selecting the second board must leave the panel on the
            // first one.
            panel.SimulatorManager.IsRunningSimulation = true;
            panel.ReceiveNotification(Selected(second.GetState_FileName()));
            Assert.Same(first, panel.SimulatorManager.Board);
        }

        /// <summary>The host's workspace has one project, Main.PrjPcb in the folder, and it is the focused one.</summary>
        private void FocusProject(PluginHost host)
        {
            var project = HostObject.Create<RT_Workspace.IProject>();
            HostObject.Answer(project, "DM_ProjectFullPath", Path.Combine(folder, "Main.PrjPcb"));
            // Any document path gets a new fake document.
            HostObject.Answer(project, "DM_GetDocumentFromPath", args => HostObject.Create<RT_Workspace.IDocument>());
            var workspace = HostObject.Create<RT_Workspace.IWorkspace>();
            HostObject.Answer(workspace, "DM_ProjectCount", 1);
            HostObject.Answer(workspace, "DM_Projects", project);
            HostObject.Answer(workspace, "DM_FocusedProject", project);
            HostObject.Answer(host.Client, "GetDXPWorkspace", workspace);
        }

        private static ITypedNotification Selected(string boardPath)
        {
            var document = HostObject.Create<IServerDocument>();
            HostObject.Answer(document, "GetKind", "PCB");
            HostObject.Answer(document, "GetFileName", boardPath);
            // The notification is created as an ITypedNotification, with IDocumentNotification
            // passed as an extra type. Its type string and code mark it as a document-selection
            // change, and its server document is a PCB at boardPath.
            var notification = HostObject.Create<ITypedNotification>(typeof(IDocumentNotification));
            HostObject.Answer(notification, "GetNotificationType", "melnotro.dxp.document");
            HostObject.Answer(notification, "GetNotificationCode", (int)DocumentNotifyKind.DOCNOTIFY_DOCUMENT_SELECTION_CHANGED);
            HostObject.Answer(notification, "GetServerDocument", document);
            return notification;
        }
    }
}
