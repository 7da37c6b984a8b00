/*
 * Tests the Zuken CR5000 importer. The wizard form is driven through its private controls from
 * file list to Finish. Layer maps are saved, loaded and converted to grid rows. The tests also
 * cover row subtraction, the controller's choice of document type by file extension, the wizard's
 * step-changing rules and step-name lookup. The constructor installs a stub client and points the
 * application-data folder at the test's temp directory, so settings the wizard writes land there
 * and are removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CRLib.PCB;
using Interop;
using RT_ClientServerInterface;
using SDKImporter;
using SDKImporter.Common;
using SDKImporter.Zuken.CR5000;
using SDKImporter.Zuken.CR5000.PCB;
using Xunit;

namespace Importers.Tests
{
    public class ZukenImporterTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "zuken-" + Guid.NewGuid().ToString("N"));

        public ZukenImporterTests()
        {
            Directory.CreateDirectory(dir);
            DXP.GlobalVars.Client = HostObject.Create<IClient>();
            // The wizard test checks that Importer_Zuken_CR5000.ini appears in this folder.
            HostObject.Answer(DXP.GlobalVars.ClientApi, "SpecialFolder_MelnotroApplicationData", dir);
        }

        public void Dispose()
        {
            DXP.GlobalVars.Client = null;
            Directory.Delete(dir, true);
        }

        private static LayerMapping Row(string zuken, string melnotro) => new LayerMapping { ZukenLayer = zuken, MelnotroLayer = melnotro };

        [Fact]
        public void WizardLoadsTheBoardAndImportsItIntoTheProjectFolder()
        {
            string board = Path.Combine(dir, "main.pcf");
            File.WriteAllText(board, "board");
            // Only the PCB kind gets an extension, so main.pcf must be imported as main.PcbDoc.
            HostObject.Answer(DXP.GlobalVars.Client, "GetDefaultExtensionForDocumentKind", args => (string)args[0] == "PCB" ? "PcbDoc" : "");
            var controller = new ImporterController_Zuken_CR5000(new ImporterOptions());
            using (var form = new ImporterWizardForm_Zuken_CR5000(controller))
            {
                // Private fields are read by name through reflection. Renaming one of these
                // controls breaks the test at run time, not at compile time.
                T Control<T>(string name) => (T)typeof(ImporterWizardForm_Zuken_CR5000).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                form.InitWizardController(true);
                Control<DevExpress.XtraTreeList.TreeList>("treeList_DesignFiles").AppendNode(new object[] { board }, null);
                // The appended space is part of the case: the later check still expects the
                // project folder at out/main.
                Control<DevExpress.XtraEditors.ButtonEdit>("buttonEdit_OutputDir").Text = Path.Combine(dir, "out") + " ";
                form.Show();

                // Next is clicked until the current step is Finish. A step that never advances
                // would loop forever.
                while (form.WizardController.Steps.Current.Name != "Finish")
                    Control<DevExpress.XtraEditors.SimpleButton>("button_Next").PerformClick();
                Control<DevExpress.XtraEditors.SimpleButton>("button_Finish").PerformClick();

                Assert.Equal(System.Windows.Forms.DialogResult.OK, form.DialogResult);
            }
            var document = Assert.Single(((ProjectManager)controller.ProjectManager).Project.Documents);
            Assert.Equal("main.PcbDoc", document.Name);
            Assert.True(Directory.Exists(Path.Combine(dir, "out", "main")));
            Assert.True(File.Exists(Path.Combine(dir, "Importer_Zuken_CR5000.ini")));
        }

        [Fact]
        public void LayerMapFileRoundTripsTheGridRows()
        {
            var rows = new LayerMappingDataSource { Row("L1", "Top Layer"), Row("L2", "Bottom Layer") };
            var saved = new ImporterOptions();
            LayerUtilites.ConvertLayerMappingDataSourceToOptions(rows, saved.BoardLayerMap);
            string file = Path.Combine(dir, "board.MAP");
            saved.SaveLayersToFile(saved.BoardLayerMap, file);

            var loaded = new ImporterOptions();
            // Because "Old" is absent after loading, loading from a file is shown to replace the
            // map rather than merge into it.
            loaded.BoardLayerMap["Old"] = "Mechanical 1";
            loaded.LoadLayersFromFile(loaded.BoardLayerMap, file);
            // L2 takes its layer from the map. L3 is not in the map and keeps "Keep". L1 is in the
            // map but not in the grid, and no row is added for it.
            var grid = new LayerMappingDataSource { Row("L2", ""), Row("L3", "Keep") };
            LayerUtilites.ConvertOptionsToLayerMappingDataSource(loaded.BoardLayerMap, grid);

            Assert.Equal(new Dictionary<string, string> { ["L1"] = "Top Layer", ["L2"] = "Bottom Layer" }, loaded.BoardLayerMap);
            Assert.Equal(new[] { "Bottom Layer", "Keep" }, grid.Select(row => row.MelnotroLayer));
        }

        [Fact]
        public void OnlyRowsChangedSinceLoadingAreLeft()
        {
            var original = new LayerMappingDataSource { Row("L1", "Top Layer"), Row("L2", "Bottom Layer") };
            var modified = new LayerMappingDataSource();
            // The test depends on Copy giving separate row objects. Otherwise the edit below would
            // also change the original, and nothing would differ.
            modified.AddRange(original.Copy());
            modified[1].MelnotroLayer = "Mid-Layer 1";

            // Rows still equal to the original are removed, which leaves only the edited L2 row.
            modified.SubRange(original);

            Assert.Equal("L2", Assert.Single(modified).ZukenLayer);
        }

        [Fact]
        public void ControllerLoadsBoardsAndFootprintLibrariesByExtension()
        {
            string board = Path.Combine(dir, "main.pcf");
            string library = Path.Combine(dir, "parts.FTF");
            File.WriteAllText(board, "board");
            File.WriteAllText(library, "library");
            var controller = new ImporterController_Zuken_CR5000(new ImporterOptions());

            controller.LoadDocuments(new List<string> { board, library }, null, null, null);

            var project = ((ProjectManager)controller.ProjectManager).Project;
            Assert.Equal("main", project.Name);
            Assert.IsType<PCBBoard>(project.Documents[0]);
            Assert.IsType<PCBFootprintLibrary>(project.Documents[1]);
            // The .FTF library is reported under the ZUKEN_FTF document kind.
            Assert.Equal("ZUKEN_FTF", controller.GetDocKindForDocument(library));
        }

        [Fact]
        public void ControllerRefusesAFileOfAnotherKind()
        {
            string schematic = Path.Combine(dir, "main.sdf");
            File.WriteAllText(schematic, "schematic");
            var controller = new ImporterController_Zuken_CR5000(new ImporterOptions());

            Assert.False(controller.CanImportFile(schematic));
            // A schematic .sdf file is rejected both by the check and by loading, which throws
            // ZukenException.
            Assert.Throws<ZukenException>(() => controller.LoadDocuments(new List<string> { schematic }, null, null, null));
        }

        [Fact]
        public void WizardStepsCompleteTheStepLeftAndStayWhenItFails()
        {
            var controller = new WizardController();
            var intro = controller.Steps.Add("Intro");
            var load = controller.Steps.Add("LoadProgress");
            controller.Steps.Add("Finish");
            var completed = new List<string>();
            // Leaving LoadProgress forward throws before anything is recorded. Every other forward
            // change records the step that was left.
            controller.Steps.StepChanging += (sender, e) =>
            {
                if (e.Forward && e.OldStep?.Name == "LoadProgress")
                    throw new ZukenException("load failed");
                if (e.Forward && e.OldStep != null)
                    completed.Add(e.OldStep.Name);
            };

            controller.Steps.Next();
            controller.Steps.Next();
            // The third Next fails while leaving LoadProgress, so Current stays on it and
            // completed holds only Intro.
            Assert.Throws<ZukenException>(() => controller.Steps.Next());

            Assert.Same(load, controller.Steps.Current);
            Assert.Equal(new[] { "Intro" }, completed);
            // Back still works after the failed change and returns to Intro.
            Assert.True(controller.Steps.Back());
            Assert.Same(intro, controller.Steps.Current);
        }

        [Fact]
        public void StepNamesMapToTheirStepsAndUnknownNamesToUnassigned()
        {
            // A step's Name() maps back to the same enum value. An unknown name such as "Nothing"
            // falls back to the given default, Unassigned.
            Assert.Equal(WizardStepEnum.LoadProgress, NameAttribute.EnumValueByName(WizardStepEnum.LoadProgress.Name(), WizardStepEnum.Unassigned, ""));
            Assert.Equal(WizardStepEnum.Unassigned, NameAttribute.EnumValueByName("Nothing", WizardStepEnum.Unassigned, "Unknown"));
        }
    }
}
