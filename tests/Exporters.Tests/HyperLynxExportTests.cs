/*
 * Checks the HyperLynx connector's writers for the .ref and .bud files, starting from view model
 * data. The constructor gives the host a PCB server whose current board is Main.PcbDoc, so both
 * files take the base name Main. The REF test gets its view model from the module the host loads.
 * The BUD test builds its own view model with stackup, supplies, net rules and differential pairs.
 */
using System;
using System.Dynamic;
using System.IO;
using CSharpPlugin;
using Host;
using HyperLynxConnector;
using Interop;
using RT_PCB;
using Xunit;

namespace Exporters.Tests
{
    public class HyperLynxExportTests
    {
        /// <summary>
        /// Both export files are written to this temp folder.
        /// </summary>
        private static readonly DirectoryInfo Folder = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "HyperLynxExportTests"));

        private readonly PluginHost host = new PluginHost();

        /// <summary>
        /// The board file name gives the base name of the written files (Main.ref, Main.bud).
        /// </summary>
        public HyperLynxExportTests()
        {
            var board = HostObject.Create<IPCB_Board>();
            HostObject.Answer(board, "GetState_FileName", Path.Combine(Path.GetTempPath(), "Main.PcbDoc"));
            var server = HostObject.Create<IPCB_ServerInterface>();
            HostObject.Answer(server, "GetCurrentPCBBoard", board);
            HostObject.Answer(host.Client, "GetServerModuleByName", args => "PCB".Equals(args[0]) ? server : null);
        }

        /// <summary>
        /// Rows are dynamic objects whose properties match the component grid's columns.
        /// </summary>
        private static ExpandoObject Component(string refDes, string t, string value, string ibis, string component)
        {
            dynamic row = new ExpandoObject();
            row.RefDes = refDes;
            row.T = t;
            row.Value = value;
            row.IBIS = ibis;
            row.Component = component;
            return row;
        }

        [Fact]
        public void RefFileGivesValuesInTheTypesUnitAndIbisModels()
        {
            // The view model of the panel the host creates through the plug-in's module.
            var viewModel = ((HyperLynxConnectorServerModule)host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "099_HyperLynxConnector.dll"))).ViewModel;
            viewModel.ComponentsRows.Add(Component("C1", "C", "10 nF", "", ""));
            viewModel.ComponentsRows.Add(Component("R2", "R", "4.7K", "", ""));
            viewModel.ComponentsRows.Add(Component("U1", "IC", "", "ad8000", "AD8000"));
            // A row with no type, value or IBIS model writes no line. C1's value loses its space,
            // R2 gets "ohms", and U1 is written as its IBIS file plus its component name.
            viewModel.ComponentsRows.Add(Component("J1", "", "", "", ""));

            HyperLynx_Export.REF(Folder, viewModel);

            Assert.Equal("*\n* RefDes model auto-assign file *\n*\nC1, 10nF\nR2, 4.7Kohms\nU1, ad8000.ibs, AD8000\n",
                File.ReadAllText(Path.Combine(Folder.FullName, "Main.ref")));
        }

        [Fact]
        public void BudFileGivesStackupSuppliesChangedNetRulesAndPairs()
        {
            // The metric thicknesses are in millimetres and are written in metres. For example,
            // 0.035 becomes 3.5000e-005 and 1.5 becomes 1.5000e-003.
            var viewModel = new HyperLynxConnectorViewModel { layerstackunits = "Metric" };
            viewModel.LayerStack.Add(new LayerStackRow { LayerName = "Top Layer", Type = "Metal", Usage = "Signal", Thickness = 0.035 });
            viewModel.LayerStack.Add(new LayerStackRow { LayerName = "Core", Type = "Dielectric", Thickness = 1.5, Er = 4.2, LossTangent = 0.02 });
            viewModel.PowerNets.Add(new PowerNetRow { Name = "VCC", Voltage = "3.3", Enable = true });
            // GND is disabled, so only VCC appears under SUPPLIES.
            viewModel.PowerNets.Add(new PowerNetRow { Name = "GND", Voltage = "0", Enable = false });
            viewModel.PowerRules.Add(new NetRuleRow { NetClass = "(All)" });
            // Only VCC differs from the defaults. Its frequency of 200 is written as 2.0000e+008,
            // which is 200 × 10^6, and it is the last rule before the closing brace.
            viewModel.PowerRules.Add(new NetRuleRow { NetClass = "VCC", Stimulus = viewModel.default_stimulus, InitialDelay = viewModel.default_delay,
                Frequence = 200, DutyCycle = viewModel.default_dutycycle, Crosstalk = viewModel.default_crosstalk });
            viewModel.PowerRules.Add(new NetRuleRow { NetClass = "GND", Stimulus = viewModel.default_stimulus, InitialDelay = viewModel.default_delay,
                Frequence = viewModel.default_frequency, DutyCycle = viewModel.default_dutycycle, Crosstalk = viewModel.default_crosstalk });
            // The pair text is split at " <-> " into NET1 and NET2.
            viewModel.DifferentialPairs.Add("USB_P <-> USB_N");

            HyperLynx_Export.BUD(Folder, viewModel);

            var bud = File.ReadAllText(Path.Combine(Folder.FullName, "Main.bud"));
            // The space in "Top Layer" becomes an underscore in the layer name.
            Assert.Contains("{STACKUP\n(SIGNAL R?=YES COL=FF T=3.5000e-005 P=0", bud);
            Assert.Contains(" L=\"Top_Layer\" M=COPPER)\n(DIELECTRIC R?=YES COL=80FF00 T=1.5000e-003 ER=4.2 LT=0.02 CO?=YES", bud);
            Assert.Contains("{SUPPLIES\n(S NAME=VCC VAL=3.3 V?=NO C?=NO)\n}\n", bud);
            Assert.Contains("\n(R N = \"VCC\" STIM_FREQ=2.0000e+008)\n}\n", bud);
            Assert.Contains("{DIFF_PAIR_CANDIDATES\n(DP NET1=USB_P NET2=USB_N )\n}\n{END}", bud);
        }
    }
}
