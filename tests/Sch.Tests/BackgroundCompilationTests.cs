using System;
using System.Linq;
using Autofac;
using Basic;
using Interop;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Compiler;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Core.Commands;
using Melnotro.Sch.DataModel.Editor;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using rt_basic;
using RT_ClientServerInterface;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;

namespace Sch.Tests
{
    /// <summary>
    /// Part 054: the compilator's start registers the dynamic compiler, which takes a sheet the
    /// editor loads into a project and, once the project is activated, compiles it in the background.
    /// </summary>
    public class BackgroundCompilationTests
    {
        private const string ProjectPath = "/Design/Compile.PrjPcb";
        private const string DocumentPath = "/Design/Compile.SchDoc";

        /// <summary>
        /// Static, so ids stay distinct across every test in the class; it is incremented before
        /// use, so the first id is "BC1".
        /// </summary>
        private static int lastUniqueId;

        /// <summary>
        /// Makes an engine object through the factory and stamps its data object with a fresh "BC"
        /// id. The factory object must implement IDataObjectOwner or the cast throws, and the
        /// result is null if the object is not a T.
        /// </summary>
        private static T Create<T>(TObjectId objectId) where T : class
        {
            var schObject = ObjectsFactory.Instance.CreateObjectById(objectId);
            ((IDataObjectOwner)schObject).GetDataObject().SetUniqueId("BC" + ++lastUniqueId);
            return schObject as T;
        }

        private static TLocation At(int x, int y) => new TLocation { X = x, Y = y };

        /// <summary>A resistor whose two passive pins point right with length 100, hot at start + (100, 0).</summary>
        private static SchComponent Resistor(string designator, int x)
        {
            var component = Create<SchComponent>(TObjectId.eComponent);
            component.GetState_Designator().SetState_Text(designator);
            // Pin 1 sits at y 0 and pin 2 at y 1000, both at x. For R1 (x 0), pin 1's hot end is
            // (100, 0). For R2 (x 1000), it is (1100, 0). These are the two wire ends in
            // LoadTwoResistorsSheet.
            foreach (var (pinDesignator, y) in new[] { ("1", 0), ("2", 1000) })
            {
                var pin = Create<SchPin>(TObjectId.ePin);
                pin.SetState_Designator(pinDesignator);
                pin.SetState_Location(At(x, y));
                pin.SetState_PinLength(100);
                pin.SetState_Orientation(TRotationBy90.eRotate0);
                pin.SetState_Electrical(TPinElectrical.eElectricPassive);
                // Pins go into the component before the component goes onto a sheet.
                component.AddSchObject(pin);
            }

            return component;
        }

        /// <summary>The compilator starts once, as the host starts it, on a main thread with the SCH server and workspace.</summary>
        static BackgroundCompilationTests()
        {
            // ??= keeps a client that another test class already set, and the answers below are
            // added to whichever client is in place.
            var client = DXP.GlobalVars.Client ??= HostObject.Create<IClient>();
            var workspace = HostObject.Create<IDXPWorkSpace>(typeof(RT_Workspace.IWorkspace));
            // The releases temporary folder preference is answered with the system temp path.
            HostObject.Answer(((RT_Workspace.IWorkspace)workspace).DM_Preferences(), "GetReleasesTemporaryFolder", System.IO.Path.GetTempPath());
            HostObject.Answer(client, "GetDXPWorkspace", workspace);
            var schServer = HostObject.Create<IServerModule>(typeof(ISch_ServerInterface), typeof(IPreferences), typeof(IRobotManager));
            // Only the name "SCH" yields the server; any other module name gets null.
            HostObject.Answer(client, "GetServerModuleByName", args => (string)args[0] == "SCH" ? schServer : null);
            // The context is installed before SchCompilator.Instance is first read, so one exists
            // on this thread when the compilator starts.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Threading.SynchronizationContext());
            Assert.NotNull(SchCompilator.Instance);
            // WPF text measuring is not here: the test hands it in.
            var stringSizeCalculator = HostObject.Create<IStringSizeCalculator>();
            // Each character is 100000 units wide and every string is 100000 high, measured up and
            // right from the given location. For example, "R1" at (0, 0) gives Right 200000 and
            // Top 100000.
            HostObject.Answer(stringSizeCalculator, "GetStringBounds", args =>
            {
                var location = (TLocation)args[0];
                return new TCoordRect { Left = location.X, Bottom = location.Y, Right = location.X + ((string)args[1]).Length * 100000, Top = location.Y + 100000 };
            });
            var update = new ContainerBuilder();
            update.RegisterInstance(stringSizeCalculator).As<IStringSizeCalculator>();
#pragma warning disable CS0618
            update.Update(IoCProvider.Resolve<ILifetimeScope>().ComponentRegistry);
#pragma warning restore CS0618
            // Other tests set containers of their own; the compilator's is set again before each test here.
            Container = (IContainer)typeof(IoCProvider).GetField("container", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            // The data model helper answers view-notifier creation with a stub, so documents can
            // be made without a view.
            var helper = HostObject.Create<RT_SchDataModel.ISchDataModelHelper>();
            HostObject.Answer(helper, "Document_CreateViewNotifier", HostObject.Create<IViewNotifier>());
            SchDataModel.Instance.SetHelper(helper);
        }

        /// <summary>
        /// Assigned in the static constructor, which always runs before the instance constructor
        /// that reinstates it.
        /// </summary>
        private static readonly IContainer Container;

        /// <summary>
        /// Resolved anew on each use from the current container, so it depends on the instance
        /// constructor having set Container.
        /// </summary>
        private static ISchDynamicCompilatorExt Compiler => IoCProvider.Resolve<ISchDynamicCompilatorExt>();

        /// <summary>Waits until the background compiler has published the project's current version.</summary>
        private static Melnotro.Sch.Compilation.Model.CompiledData Compiled(string projectPath)
        {
            // The project must already have been opened on the compiler, since its ProjectWatcher
            // is read next.
            var project = (ProjectContainer)((ISchDynamicCompilator)Compiler).GetDDMProject(projectPath);
            var projectData = project.ProjectWatcher.GetProjectData();
            // Polls up to 300 times, 100 ms apart, for about 30 seconds. A null adapter counts as
            // version 0. On timeout nothing throws; the adapter's data is returned as it stands,
            // and a still-null adapter makes the next line throw NullReferenceException.
            for (var i = 0; i < 300 && (project.ProjectAdapter?.Version ?? 0) < projectData.Version; i++)
            {
                System.Threading.Thread.Sleep(100);
            }

            return project.ProjectAdapter.CompiledData;
        }

        /// <summary>
        /// Turns each signal into its pin designators, sorted and joined by spaces. Wired R1 pin 1
        /// and R2 pin 1 give "R1-1 R2-1", as the first test expects.
        /// </summary>
        private static string[] Nets(Melnotro.Sch.Compilation.Model.CompiledData compiledData) =>
            compiledData.GetSignals().Select(signal => string.Join(" ", signal.GetPins(false).Select(pin => pin.GetDesignator("-")).OrderBy(name => name))).ToArray();

        /// <summary>R1-1 is wired to R2-1; both pins 2 hang free.</summary>
        private static SchSheet LoadTwoResistorsSheet(string projectPath, string documentPath)
        {
            // R1 at x 0 and R2 at x 1000 put their pin 1 hot ends at (100, 0) and (1100, 0), where
            // the wire's two vertices land.
            var sheet = Create<SchSheet>(TObjectId.eSheet);
            sheet.AddSchObject(Resistor("R1", 0));
            sheet.AddSchObject(Resistor("R2", 1000));
            var wire = Create<SchWire>(TObjectId.eWire);
            wire.SetState_VerticesCount(2);
            wire.SetState_Vertex(1, At(100, 0));
            wire.SetState_Vertex(2, At(1100, 0));
            sheet.AddSchObject(wire);

            // The compiler learns of the project, then of the document in it, and compiles only
            // once the project is activated. The sheet is returned so callers can find its
            // objects.
            Compiler.ProjectOpening(projectPath);
            Compiler.DocumentLoading((ISchDataSheet)((IDataObjectOwner)sheet).GetDataObject(), projectPath, documentPath, false, SchematicDataState.Complete);
            Compiler.ProjectActivate(projectPath);
            return sheet;
        }

        /// <summary>A sheet that the host opened from this path.</summary>
        private static SchSheet Sheet(string path, out IServerDocument serverDocument)
        {
            // The server document answers its file name and its data with this sheet. Owning the
            // sheet lets code that starts from the sheet reach that path. The sheet is not loaded
            // into any compiler project.
            var sheet = Create<SchSheet>(TObjectId.eSheet);
            serverDocument = HostObject.Create<IServerDocument>(typeof(ISCH_DocumentInterface));
            HostObject.Answer(serverDocument, "GetFileName", path);
            HostObject.Answer(serverDocument, "GetIData", sheet);
            sheet.SetOwner(serverDocument);
            return sheet;
        }

        /// <summary>
        /// xUnit makes a new instance per test, so this runs before every test, after the static
        /// constructor.
        /// </summary>
        public BackgroundCompilationTests()
        {
            IoCProvider.SetContainer(Container);
        }

        [Fact]
        public void AnActivatedProjectIsCompiledToTheNetsOfItsSheet()
        {
            LoadTwoResistorsSheet(ProjectPath, DocumentPath);
            try
            {
                // Blocks until the background compile of the activated project has been published.
                var compiledData = Compiled(ProjectPath);
                // The project holds exactly one schematic, the loaded document.
                Assert.Equal(DocumentPath, Assert.Single(compiledData.Project.Schematics.Values).GetFilePath());
                Assert.Contains("R1-1 R2-1", Nets(compiledData));
                // Parts are keyed by designator, so the two resistors give exactly R1 and R2.
                Assert.Equal(new[] { "R1", "R2" }, compiledData.GetParts().Keys.OrderBy(name => name));
            }
            finally
            {
                // Closed in finally so a failing assertion still leaves the compiler without this
                // project.
                Compiler.ProjectClosed(ProjectPath, true);
            }
        }

        /// <summary>
        /// Part 055: the host asks the command manager factory for a sheet's manager, moves R2 by it and undoes the move.
        /// </summary>
        [Fact]
        public void AMoveThroughTheFactorysCommandManagerIsWrittenToTheSheetAndUndone()
        {
            // Separate paths keep this project apart from the one the first test compiles.
            const string projectPath = "/Design/Edit.PrjPcb";
            const string documentPath = "/Design/Edit.SchDoc";
            var sheet = LoadTwoResistorsSheet(projectPath, documentPath);
            try
            {
                var r2 = SchIterator.GetObjects<SchComponent>(sheet).Single(c => c.GetState_Designator().GetState_Text() == "R2");
                var pin = SchIterator.GetObjects<SchPin>(r2).Single(p => p.GetState_Designator() == "1");
                var wire = SchIterator.GetObjects<SchWire>(sheet).Single();
                // The factory finds the manager by project and document path, which works because
                // LoadTwoResistorsSheet loaded that document. The cast exposes SetObject, Move and
                // RevertChanges.
                var manager = (BaseCommandManager)new SchCommandManagerFactory().GetCommandManager(projectPath, documentPath);

                // R2 is made the edited object. It is moved by (0, 500) inside a transaction, and
                // UpdateSchData writes the result back to the sheet, so R2's pin 1 goes from y 0
                // to y 500.
                manager.SetObject(r2);
                Assert.True(manager.BeginTransaction(TSchCommandType.eAddTemplate));
                manager.Move(0, 500);
                manager.UpdateSchData();
                // The new router is off, so the wire stays where it was and the moved pin leaves it.
                Assert.Equal(500, pin.GetState_Location().Y);
                Assert.Equal((1100, 0), (wire.GetState_Vertex(2).X, wire.GetState_Vertex(2).Y));

                // Undoing the move puts the pin back at y 0. The second BeginTransaction then
                // checks that a new transaction can open after the revert.
                manager.RevertChanges();
                Assert.Equal(0, pin.GetState_Location().Y);
                Assert.True(manager.BeginTransaction(TSchCommandType.eAddTemplate));
            }
            finally
            {
                Compiler.ProjectClosed(projectPath, true);
            }
        }

        /// <summary>
        /// Part 058: the core's editing utilities reach the editor assembly that the compilator's
        /// container loads by file, and it makes the symbol's child sheet on the host's workspace.
        /// </summary>
        [Fact]
        public void TheCoreMakesASymbolsChildSheetThroughTheEditorAssembly()
        {
            // The symbol points to Filter.SchDoc and carries one entry named IN, which should
            // become a port on the new sheet.
            var symbol = SchSheetSymbol.Create(null);
            symbol.GetState_SheetFileName().SetState_Text("Filter.SchDoc");
            var entry = SchSheetEntry.Create(null);
            entry.SetState_Name("IN");
            symbol.AddContainedObject(entry);
            var parent = Sheet("/Design/Hier/Top.SchDoc", out _);
            // The child's server document is kept so the client can hand it back for the new
            // document's path.
            var child = Sheet("/Design/Hier/Sheet1.SchDoc", out var childServer);
            // Collects each path the project is asked to add as a source document.
            var added = new System.Collections.Generic.List<string>();
            var project = HostObject.Create<RT_Workspace.IProject>();
            HostObject.Answer(project, "DM_AddSourceDocument", args => { added.Add((string)args[0]); return null; });
            var dmDocument = HostObject.Create<RT_Workspace.IDocument>();
            HostObject.Answer(dmDocument, "DM_Project", project);
            var workspace = (RT_Workspace.IWorkspace)DXP.GlobalVars.DXPWorkSpace;
            // The parent's path maps to a document whose project receives the new sheet; any other
            // path gets null.
            HostObject.Answer(workspace, "DM_GetDocumentFromPath", args => (string)args[0] == "/Design/Hier/Top.SchDoc" ? dmDocument : null);
            HostObject.Answer(workspace, "DM_CreateNewDocument", "/Design/Hier/Sheet1.SchDoc");
            // Creating a document yields the Sheet1 path, and the client resolves that path to the
            // child's server document, so the utility fills the child sheet.
            HostObject.Answer(DXP.GlobalVars.Client, "GetDocumentByPath", args => (string)args[0] == "/Design/Hier/Sheet1.SchDoc" ? childServer : null);

            Melnotro.Sch.Core.Utils.DataModelUtils.Instance.CreateDocumentFromSheetSymbolAndTryAddItToProject(symbol, parent);

            // The symbol's single entry became a single port with the same name.
            Assert.Equal("IN", SchIterator.GetObjects<SchPort>(child).Single().GetState_Name());
            // The project is handed the symbol's file name, Filter.SchDoc, not the created Sheet1
            // path.
            Assert.Equal(new[] { "Filter.SchDoc" }, added);
        }

        /// <summary>
        /// Part 058: when one part of a compiled multi-part component moves to a vault revision,
        /// the core hands the component's other parts to the editor assembly, which links them too.
        /// </summary>
        [Fact]
        public void TheOtherPartsOfACompiledComponentAreLinkedToTheRevision()
        {
            const string projectPath = "/Design/Parts.PrjPcb";
            const string documentPath = "/Design/Parts.SchDoc";
            var sheet = Sheet(documentPath, out _);
            // Two components share designator U1. AddPart twice gives each two parts, and they
            // show parts 1 and 2 respectively.
            var parts = new[] { 1, 2 }.Select(partId =>
            {
                var part = Create<SchComponent>(TObjectId.eComponent);
                part.GetState_Designator().SetState_Text("U1");
                part.AddPart();
                part.AddPart();
                part.SetState_CurrentPartID(partId);
                // Placed parts are named by their handles.
                part.CreateHandle();
                sheet.AddSchObject(part);
                return part;
            }).ToArray();
            // A resistor adds a second component, so U1 is not the only one compiled.
            sheet.AddSchObject(Resistor("R1", 0));
            Compiler.ProjectOpening(projectPath);
            Compiler.DocumentLoading((ISchDataSheet)((IDataObjectOwner)sheet).GetDataObject(), projectPath, documentPath, false, SchematicDataState.Complete);
            Compiler.ProjectActivate(projectPath);
            try
            {
                // Only waits for the compile; the utilities below work on the compiled component.
                Compiled(projectPath);
                // The workspace maps the sheet's path to a document whose project carries
                // projectPath, tying the sheet to the compiled project.
                var project = HostObject.Create<RT_Workspace.IProject>();
                HostObject.Answer(project, "DM_ProjectFullPath", projectPath);
                var dmDocument = HostObject.Create<RT_Workspace.IDocument>();
                HostObject.Answer(dmDocument, "DM_Project", project);
                HostObject.Answer(DXP.GlobalVars.DXPWorkSpace, "DM_GetDocumentFromPath", args => (string)args[0] == documentPath ? dmDocument : null);
                var utils = Melnotro.Sch.Core.Utils.DataModelUtils.Instance;

                // The compiled U1 reports both placed parts.
                var subParts = utils.GetComponentSubPartsInfo(parts[0]);
                Assert.Equal(2, subParts.GetState_SubPartsHandlesCount());
                // The part that moved to the revision is removed, so only the other part is
                // linked.
                subParts.RemoveSubPartHandle(parts[0].GetState_Handle());
                utils.UpdateComponentSubPartsToGivenRevision(subParts, "V1", "I1", "R2", "", "");

                // The remaining part now carries the vault, item and revision values passed in,
                // while the removed part keeps an empty item.
                Assert.Equal(("V1", "I1", "R2"), (parts[1].GetState_VaultGUID(), parts[1].GetState_ItemGUID(), parts[1].GetState_RevisionGUID()));
                Assert.Equal("", parts[0].GetState_ItemGUID());
            }
            finally
            {
                Compiler.ProjectClosed(projectPath, true);
            }
        }
    }
}
