/*
 * Exercises the analyzer on a two-rail board built from HostObject answers. Rails fills a
 * SimulatorManager with two networks and a regulator. Panel sets up host answers so that a
 * SelvenoPIDCMainPanel picks up the board. The dialog helpers queue an answer to the next modal
 * editor or file dialog before the controller call that opens it. The tests save and reload a
 * setup through the panel, add and edit models through the controller, refuse an incomplete setup,
 * and check the result tables and the HTML report. Board, Terminal, FocusProject, Selected and the
 * per-test folder come from the other part of the class.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CSharpPlugin;
using Host;
using Interop;
using PDNA.DataModel;
using PDNA.DataModel.ResultDataModel;
using PDNAnalyzer;
using PDNAnalyzer.Common;
using PDNAnalyzer.Implementation.Editors;
using PDNAnalyzer.Implementation.View;
using PDNAnalyzer.Serialization;
using PDNAnalyzer.Source_Code;
using PDNAnalyzer.WPF.ViewModel;
using RT_ClientServerInterface;
using RT_PCB;
using Xunit;

namespace Simulation.Tests
{
    /// <summary>
    /// The analyzer's panel, simulation, result tables and report on two rails: U1 gives 5 V on VIN, a linear
    /// regulator (R1) makes 3.3 V on VOUT from it, and U2 draws 0.8 A from VOUT.
    /// </summary>
    public partial class PdnaConfigurationTests
    {
        /// <summary>
        /// Terminal looks up U1, U2 and R1, so the manager must hold a board from Board.
        /// loadMinVoltage is the load's pass threshold: the default 3.1 passes the 3.26 V the load
        /// receives, while 3.3 makes it fail.
        /// </summary>
        private void Rails(SimulatorManager simulator, double loadMinVoltage = 3.1)
        {
            var input = new NetworkModel { Name = "VIN" };
            input.AddPowerNet(simulator.GetNetObject("VIN"));
            input.AddGroundNet(simulator.GetNetObject("GND"));
            input.PinModels.Add(new BatterySourceModel { VoltageParameter = 5, ResistanceParameter = 0.01, PowerTerminal = Terminal(simulator, "U1", "VIN"), GroundTerminal = Terminal(simulator, "U1", "GND") });
            var output = new NetworkModel { Name = "VOUT" };
            output.AddPowerNet(simulator.GetNetObject("VOUT"));
            output.AddGroundNet(simulator.GetNetObject("GND"));
            output.PinModels.Add(new CurrentLoadModel { LoadCurrentParameter = 0.8, MinVoltageCriteria = loadMinVoltage, PowerTerminal = Terminal(simulator, "U2", "VOUT"), GroundTerminal = Terminal(simulator, "U2", "GND") });
            simulator.Networks.Add(input);
            simulator.Networks.Add(output);
            // The regulator joins the two networks through R1's pins and takes its reference from
            // U1's GND pin. InNetwork and OutNetwork are the same objects added to Networks above;
            // a regulator whose networks are not among them is dropped on load.
            simulator.VoltageRegulators.Add(new LinearVRMModel { InNetwork = input, OutNetwork = output, VoltageParameter = 3.3, ResistanceParameter = 0.05,
                InTerminal = Terminal(simulator, "R1", "VIN"), OutTerminal = Terminal(simulator, "R1", "VOUT"), RefTerminal = Terminal(simulator, "U1", "GND") });
            // The load tests read this wall thickness back to show that settings travel with the
            // file.
            simulator.Settings.Conductors.ViaWallThickness = 0.9;
        }

        /// <summary>The host of a project holding the board, open in the PCB editor and shown in the panel.</summary>
        private SelvenoPIDCMainPanel Panel(IPCB_Board board)
        {
            // All answers are in place before the panel exists and before the notification,
            // because the panel looks the board up only when a selection arrives.
            var host = new PluginHost();
            HostObject.Answer(host.Client, "GetProductVersion", "16.0.8");
            var pcbServer = HostObject.Create<IPCB_ServerInterface>();
            // The PCB server hands back the same board whatever path it is asked for.
            HostObject.Answer(pcbServer, "LoadPCBBoardByPath", board);
            HostObject.Answer(pcbServer, "GetPCBBoardByPath", board);
            HostObject.Answer(host.Client, "GetServerModuleByName", pcbServer);
            var document = HostObject.Create<IServerDocument>();
            HostObject.Answer(document, "GetKind", "PCB");
            HostObject.Answer(document, "GetFileName", board.GetState_FileName());
            HostObject.Answer(host.Client, "GetDocumentByPath", document);
            // The focused project supplies the project path under which recent setups are stored.
            FocusProject(host);
            var panel = new SelvenoPIDCMainPanel();
            // Selecting the board is what makes the panel build its SimulatorManager on it.
            panel.ReceiveNotification(Selected(board.GetState_FileName()));
            return panel;
        }

        /// <summary>
        /// Single throws unless the panel holds exactly one MainView among its direct controls.
        /// </summary>
        private static MainView View(SelvenoPIDCMainPanel panel) => panel.Controls.OfType<MainView>().Single();

        /// <summary>The next dialog shown is answered by the action.</summary>
        private static void OnNextDialog(Action<Form> answer)
        {
            // Polls every 50 ms. A forms timer ticks only while a message loop runs, and the modal
            // dialog's own loop supplies one, so this must be queued before the call that shows
            // the dialog and blocks.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // The most recently opened modal form is taken; until one is open the tick does
                // nothing and polling goes on.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal);
                if (dialog != null)
                {
                    // Disposed before answering, so a dialog still open during the answer, or one
                    // opened by it, is not answered a second time.
                    timer.Dispose();
                    answer(dialog);
                }
            };
            timer.Start();
        }

        /// <summary>The model editor shown next gets the component and values, and is accepted.</summary>
        private static void Edit<T>(string component, Action<T> values)
        {
            OnNextDialog(dialog =>
            {
                // Single throws if the dialog holds no ModelEditor, or if the editor holds other
                // than one combo box.
                ModelEditor editor = dialog.Controls.OfType<ModelEditor>().Single();
                // Later assertions read the terminals' nets and pins back from this component
                // choice.
                editor.Controls.OfType<ComboBox>().Single().SelectedItem = component;
                // The cast throws if the editor's model is not a T, e.g. a load editor given a
                // source action.
                values((T)editor.Model);
                // Accepting closes the dialog and lets the blocked controller call continue.
                editor.AcceptButton.PerformClick();
            });
        }

        /// <summary>The file chosen in the next (Mono's) file dialog.</summary>
        private static void ChooseFile(string path)
        {
            OnNextDialog(dialog =>
            {
                // The modal form belongs to a FileDialog reached through its non-public owner
                // field, and the name box and open button are private fields too. If a field is
                // absent, GetField returns null and GetValue throws.
                const BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
                var fileDialog = (FileDialog)dialog.GetType().GetField("owner", field).GetValue(dialog);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", field).GetValue(fileDialog)).Text = path;
                ((Button)typeof(FileDialog).GetField("openSaveButton", field).GetValue(fileDialog)).PerformClick();
            });
        }

        [Fact]
        public void SavedSetupLoadsIntoThePanelByTheLoadButtonAndTheRecentList()
        {
            // Each test has its own temp folder, and the board and project paths lie inside it.
            Directory.CreateDirectory(folder);
            IPCB_Board board = Board("Main.PcbDoc");
            SelvenoPIDCMainPanel panel = Panel(board);
            var saved = new SimulatorManager(board);
            Rails(saved);
            string file = Path.Combine(folder, "Rails.pdna");
            // The saved manager has no Name, so the "Rails" asserted after loading comes from the
            // file name.
            new PDNASerializtionService().SaveSimulatorToFile(saved, file, false);

            // Queued first, because HandleLoadConfig opens the file dialog and blocks until it is
            // answered.
            ChooseFile(file);
            View(panel).SimulatorController.HandleLoadConfig();

            SimulatorManager loaded = panel.SimulatorManager;
            Assert.Equal("Rails", loaded.Name);
            Assert.Equal(new[] { "VIN", "VOUT" }, loaded.Networks.Select(x => x.Name));
            Assert.Equal(0.9, loaded.Settings.Conductors.ViaWallThickness);
            Assert.Equal("Rails", View(panel).CurrentTemplate);
            // The recent list is kept per project, under the Main.PrjPcb path that FocusProject
            // reports.
            var recent = PDNAnalyzerServerModule.PDNServerOptions.GetProjectOption(Path.Combine(folder, "Main.PrjPcb")).RecentConfigList;
            Assert.Equal(new[] { file }, recent);

            // Resetting empties the networks, so the reload below must rebuild them.
            View(panel).SimulatorController.HandleResetAll();
            Assert.Empty(panel.SimulatorManager.Networks);
            // Loading by path skips the file dialog, so no answer is queued.
            View(panel).SimulatorController.HandleLoadConfig(recent.Last());

            // A reload replaces the manager rather than refilling the old one.
            Assert.NotSame(loaded, panel.SimulatorManager);
            Assert.Equal(new[] { "VIN", "VOUT" }, panel.SimulatorManager.Networks.Select(x => x.Name));
            Assert.IsType<LinearVRMModel>(panel.SimulatorManager.VoltageRegulators.Single());
        }

        [Fact]
        public void SourceAndLoadAreAddedEditedDeletedAndResetThroughTheController()
        {
            Directory.CreateDirectory(folder);
            var simulator = new SimulatorManager(Board("Main.PcbDoc"));
            // One network holds both VIN and VOUT, so the battery on VIN and the load on VOUT
            // share it.
            var network = new NetworkModel { Name = "VIN" };
            network.AddPowerNet(simulator.GetNetObject("VIN"));
            network.AddPowerNet(simulator.GetNetObject("VOUT"));
            network.AddGroundNet(simulator.GetNetObject("GND"));
            simulator.Networks.Add(network);
            var view = new MainView();
            var controller = new PDNAnalyzer.Implementation.Controllers.SimulatorController(view, simulator);
            // Reload fills the view from the manager, giving the source and load views that the
            // handlers are passed.
            controller.Reload();

            // Each Edit is queued before the handler that opens its editor. The first edit adds
            // the battery, and the second changes it.
            Edit<BatterySourceModel>("U1", source => source.VoltageParameter = 5);
            controller.HandleEditSource(view.SourceView());
            Edit<BatterySourceModel>("U1", source => source.VoltageParameter = 4.5);
            controller.HandleEditSource(view.SourceView());
            // Single shows that the second edit replaced the battery rather than adding another.
            var battery = Assert.IsType<BatterySourceModel>(network.PinModels.Single());
            Assert.Equal(4.5, battery.VoltageParameter);
            Assert.Equal("VIN", battery.PowerTerminal.Net.Name);
            Assert.Equal("GND", battery.GroundTerminal.Net.Name);

            // The load is added through HandleAddLoad and then edited from its load view, so one
            // model ends with 1.2 A.
            Edit<CurrentLoadModel>("U2", load => load.LoadCurrentParameter = 0.8);
            controller.HandleAddLoad();
            Edit<CurrentLoadModel>("U2", load => load.LoadCurrentParameter = 1.2);
            controller.HandleEditLoad(view.LoadView());
            var current = network.PinModels.OfType<CurrentLoadModel>().Single();
            Assert.Equal(1.2, current.LoadCurrentParameter);
            // U2's pin 1 is its VOUT pad in Board, so choosing U2 binds the load to that pin.
            Assert.Equal(new[] { "1" }, current.PowerTerminal.Pins.Select(x => x.Designator));
            Assert.Equal("VOUT", current.PowerTerminal.Net.Name);
            Assert.Equal("1.2A", view.LoadView().CurrentText);
            // Any edit marks the setup as modified.
            Assert.True(simulator.TemplateModified);

            // Deleting the load leaves the battery; deleting the source then empties the network.
            controller.HandleDeleteLoadView(view.LoadView());
            Assert.Empty(network.PinModels.OfType<CurrentLoadModel>());
            controller.HandleDeleteSourceView(view.SourceView());
            Assert.Empty(network.PinModels);

            controller.HandleResetAll();
            Assert.Empty(simulator.Networks);
            Assert.Equal(SimulationConstants.SimulatePowerMissingMessage, view.StatusText);
        }

        [Fact]
        public void ValuesSetBeforeTheViewsAreFirstShownStay()
        {
            // The values are set while the controls have no handles. Showing the form creates
            // them, and the assertions check that nothing set earlier is lost.
            var load = new LoadViewControl { IsPassive = false, CurrentText = "800mA", MinVoltageText = "3.1V" };
            var source = new SourceViewControl { VoltageText = "5V" };

            using (var form = new Form())
            {
                form.Controls.Add(load);
                form.Controls.Add(source);
                form.Show();

                Assert.False(load.IsPassive);
                Assert.Equal(new[] { "800mA", "3.1V", "5V" }, new[] { load.CurrentText, load.MinVoltageText, source.VoltageText });
            }
        }

        [Fact]
        public void IncompleteSetupIsNotSimulated()
        {
            Directory.CreateDirectory(folder);
            var simulator = new SimulatorManager(Board("Main.PcbDoc"));
            Rails(simulator);
            // Clearing the VIN network's pin models removes the battery, leaving a setup with no
            // source.
            simulator.Networks[0].PinModels.Clear();
            var view = new MainView();
            var controller = new PDNAnalyzer.Implementation.Controllers.SimulatorController(view, simulator);
            controller.Reload();

            // The run is refused: the status names the missing source, simulating is disabled, and
            // no network results appear.
            controller.HandleSimulate();

            Assert.Equal(SimulationConstants.SimulateSourceMissingMessage, view.StatusText);
            Assert.False(view.EnableSimulator);
            Assert.Empty(simulator.SimulateResult.NetworkResults);
        }

        [Fact]
        public void SimulatingTheRailsFillsTheResultTables()
        {
            Directory.CreateDirectory(folder);
            // The true argument adds four vias, which the Vias table lists line by line.
            var simulator = new SimulatorManager(Board("Main.PcbDoc", true));
            Rails(simulator);

            simulator.Simulate();
            // Tabs come as pairs of a key and its tables: Pins and Vias first, then one per
            // network in order.
            var tabs = new SimulatorViewModel(simulator).CreateResultTables();

            Assert.Equal(new[] { "Pins", "Vias", "VIN", "VOUT" }, tabs.Select(x => x.Key));
            Assert.Equal(simulator.SimulateResult.PinsResult.Count, tabs[0].Value.Single().Lines.Count);
            Assert.Equal(8, simulator.SimulateResult.PinsResult.Count);
            Assert.Equal(4, tabs[1].Value.Single().Lines.Count);
            // Each rail lists its source and what it feeds: the battery and the regulator's input on VIN, the
            // regulator's output and the load on VOUT, which gets 3.3 V less 0.8 A through the regulator's 0.05 ohm.
            Assert.Equal(new[] { "S1", "Linear VRM", "R1, U1", "PASS", "3.3", "3.26" }, tabs[3].Value[2].Lines.Single().Cells.Take(6).Select(x => x.Text)
                .Select((x, i) => i == 3 ? (x.Contains("PASS") ? "PASS" : "FAIL") : x));
            // Row 3 of the VOUT tab is the load, and its cell 7 shows the 3.26 V it receives.
            Assert.Equal("3.26", tabs[3].Value[3].Lines.Single().Cells[7].Text);
            // On VIN, row 2 is the battery and row 3 the regulator's input.
            Assert.Equal("Battery", tabs[2].Value[2].Lines.Single().Cells[1].Text);
            Assert.Equal("VRM Input", tabs[2].Value[3].Lines.Single().Cells[1].Text);
            // The VOUT via carries the load's current.
            Assert.Equal("800m", tabs[1].Value.Single().Lines.Single(x => x.Cells[0].Text == "VOUT").Cells[7].Text);
        }

        [Fact]
        public void ReportOfTheRailsHoldsHeaderMessagesNetworkDetailsAndPassFails()
        {
            Directory.CreateDirectory(folder);
            // The manager is named Rails, yet the header asserted below names the board file,
            // Main.
            var simulator = new SimulatorManager(Board("Main.PcbDoc", true)) { Name = "Rails" };
            // A minimum of 3.3 makes the load fail, since it receives 3.26 V.
            Rails(simulator, 3.3);
            simulator.Simulate();
            string dll = typeof(SimulatorManager).Assembly.Location;
            // The registry is placed one directory above the analyzer assembly, and the 3.2.1
            // asserted in the report comes from it.
            string registry = dll.Substring(0, dll.Length - Path.GetFileName(dll).Length) + "..\\ExtensionsRegistry.xml";
            File.WriteAllText(registry, "<Extensions><Item HRID=\"PDN Analyzer\"><Version>3.2.1</Version></Item></Extensions>");
            try
            {
                simulator.Report.Save(simulator.Networks.ToList());
            }
            catch (FileNotFoundException error) when (error.Message.Contains("PresentationFramework"))
            {
                // Under Mono the save stops once the HTML is written, at the images, whose error dialog is WPF.
            }
            finally
            {
                // Removed whatever the save did, so the file does not stay beside the test
                // assemblies.
                File.Delete(registry);
            }

            string report = File.ReadAllText(simulator.Report.MainReportFileFullPath);
            Assert.Contains("PDN Analyzer Report: Main</h1>", report);
            Assert.Contains("<td>3.2.1</td>", report);
            CurrentLoadResult load = simulator.SimulateResult.NetworkResults.SelectMany(x => x.CompPinModelResults).OfType<CurrentLoadResult>().Single();
            // The error row uses the report's own format, filled with the load's ID, its 3.3 V
            // minimum and the voltage it received.
            Assert.Contains("<td>Error</td><td>" + string.Format(SimulationConstants.LoadResultErrorMessage, load.ID, 3.3, load.ActualVoltage) + "</td>", report);
            Assert.Contains("Overall result: <span style=\"color:red\">FAIL</span>", report);
            // VIN passes, so its cell holds a plain link, while VOUT's cell ends in FAIL.
            Assert.Contains("<td>VIN</td><td><A id=\"id\"", report);
            Assert.Matches("<td>VOUT</td><td><A [^>]*>.*FAIL", report);
            Assert.Contains("<h3>VOUT</h3>", report);
            Assert.Contains("Load Performance Summary", report);
            // No template placeholder is left unfilled.
            Assert.DoesNotContain("_NetworkDetails_Name", report);
            Assert.DoesNotContain("_TablePlace", report);
        }
    }
}
