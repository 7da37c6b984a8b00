/*
 * Checks HierarchyCreator, which turns a sheet symbol into a new child sheet with matching ports,
 * turns a sheet's ports into a sheet symbol, and places a symbol on a target sheet either at once
 * or when an interactive placement finishes. Sheets are real SchSheet objects owned by host
 * document objects whose answers link file paths, documents and sheets. The client, workspace and
 * project answers route paths to those documents and capture file names and project additions.
 * Every test first installs SchDesign.Container in IoCProvider.
 */
using System.Collections.Generic;
using System.Linq;
using Basic;
using Interop;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.Editor.ExternalDataAccess.HierarchyUtils;
using Melnotro.Sch.Interfaces.Objects;
using rt_basic;
using RT_ClientServerInterface;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;
using Xunit;

namespace Sch.Tests
{
    public class HierarchyCreatorTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so the global container is set again before each
        /// one.
        /// </summary>
        public HierarchyCreatorTests()
        {
            IoCProvider.SetContainer(SchDesign.Container);
        }

        /// <summary>
        /// The server document reports the path and the SCH kind and hands back the sheet as its
        /// data, and the sheet names that document as its owner. Code can therefore go from a sheet
        /// to its file path and from a path back to the sheet.
        /// </summary>
        private static SchSheet Sheet(string path, out IServerDocument serverDocument)
        {
            var sheet = SchSheet.Create(null);
            serverDocument = HostObject.Create<IServerDocument>(typeof(ISCH_DocumentInterface));
            HostObject.Answer(serverDocument, "GetFileName", path);
            HostObject.Answer(serverDocument, "GetIData", sheet);
            HostObject.Answer(serverDocument, "GetKind", "SCH");
            sheet.SetOwner(serverDocument);
            return sheet;
        }

        /// <summary>
        /// Builds a sheet entry in no container, with the given name, side and direction.
        /// </summary>
        private static SchSheetEntry Entry(string name, TLeftRightSide side, TPortIO ioType)
        {
            var entry = SchSheetEntry.Create(null);
            entry.SetState_Name(name);
            entry.SetState_Side(side);
            entry.SetState_IOType(ioType);
            return entry;
        }

        /// <summary>
        /// Builds a port in no container; the caller registers it in a sheet.
        /// </summary>
        private static SchPort Port(string name, TPortIO ioType)
        {
            var port = SchPort.Create(null);
            port.SetState_Name(name);
            port.SetState_IOType(ioType);
            return port;
        }

        [Fact]
        public void SymbolEntriesBecomePortsOnANewChildSheetThatJoinsTheProject()
        {
            var symbol = SchSheetSymbol.Create(null);
            symbol.GetState_SheetFileName().SetState_Text("Power.SchDoc");
            symbol.AddContainedObject(Entry("VIN", TLeftRightSide.eLeft, TPortIO.eInput));
            symbol.AddContainedObject(Entry("VOUT", TLeftRightSide.eRight, TPortIO.eOutput));
            symbol.AddContainedObject(Entry("EN", TLeftRightSide.eLeft, TPortIO.eInput));
            var parent = Sheet("/Board/Top.SchDoc", out _);

            var added = new List<string>();
            var project = HostObject.Create<IProject>();
            // Records each path added to the project and returns nothing.
            HostObject.Answer(project, "DM_AddSourceDocument", args => { added.Add((string)args[0]); return null; });
            var dmDocument = HostObject.Create<IDocument>();
            HostObject.Answer(dmDocument, "DM_Project", project);
            var workspace = HostObject.Create<IWorkspace>();
            HostObject.Answer(workspace, "DM_GetDocumentFromPath", dmDocument);
            // The new document is created at a generated path, and the client resolves only that
            // path to the child's server document, which records the name it is renamed to.
            HostObject.Answer(workspace, "DM_CreateNewDocument", "/Board/Sheet1.SchDoc");
            var child = Sheet("/Board/Sheet1.SchDoc", out var childServer);
            string childName = null;
            HostObject.Answer(childServer, "SetFileName", args => childName = (string)args[0]);
            var client = HostObject.Create<IClient>();
            HostObject.Answer(client, "GetDocumentByPath", args => (string)args[0] == "/Board/Sheet1.SchDoc" ? childServer : null);

            HierarchyCreator.CreateDocumentFromSheetSymbolAndTryAddItToProject(symbol, parent, client, workspace);

            var ports = SchIterator.GetObjects<SchPort>(child).ToList();
            // Ports follow the entries' order and keep their directions.
            Assert.Equal(new[] { "VIN", "VOUT", "EN" }, ports.Select(port => port.GetState_Name()));
            Assert.Equal(new[] { TPortIO.eInput, TPortIO.eOutput, TPortIO.eInput }, ports.Select(port => port.GetState_IOType()).ToArray());
            // Rows run down each side from 0, then all move up by the longer side's rows plus three.
            Assert.Equal(new[] { 5 * 2000000, 5 * 2000000, 4 * 2000000 }, ports.Select(port => port.GetState_Location().Y));
            // With two rows on the left, every row moves up by 2 + 3 = 5 rows of 2000000. VIN and
            // VOUT in row 0 land at 5 × 2000000 and EN in row 1 at 4 × 2000000, and the right-side
            // port lies further right than the left-side one.
            Assert.True(ports[1].GetState_Location().X > ports[0].GetState_Location().X);
            // The child is renamed to the symbol's file name, and that short name, not the
            // generated path, is added to the project.
            Assert.Equal("Power.SchDoc", childName);
            Assert.Equal(new[] { "Power.SchDoc" }, added);
        }

        [Fact]
        public void SymbolMadeFromASheetHasAnEntryPerPortAndIsPlacedOnTheTargetSheet()
        {
            var source = Sheet("/Board/Child.SchDoc", out var sourceServer);
            source.I_RegisterInDocument(Port("A", TPortIO.eInput));
            source.I_RegisterInDocument(Port("B", TPortIO.eOutput));
            var target = Sheet("/Board/Top.SchDoc", out var targetServer);
            var client = HostObject.Create<IClient>();
            // The client resolves only the child path to its server document, so the ports are
            // read from that sheet.
            HostObject.Answer(client, "GetDocumentByPath", args => (string)args[0] == "/Board/Child.SchDoc" ? sourceServer : null);

            var symbol = (SchSheetSymbol)HierarchyCreator.CreateSheetSymbolFromDocument(target,
                new Dictionary<string, string> { { "DocumentPath", "/Board/Child.SchDoc" }, { "Reverse", "TRUE" } },
                client, HostObject.Create<IWorkspace>());

            // Reversed, the input port gives an output entry on the right and the output one an
            // input entry on the left.
            var entries = symbol.GetEntries().Cast<SchSheetEntry>().ToList();
            Assert.Equal(new[] { ("A", TPortIO.eOutput, TLeftRightSide.eRight), ("B", TPortIO.eInput, TLeftRightSide.eLeft) },
                entries.Select(entry => (entry.GetState_Name(), entry.GetState_IOType(), entry.GetState_Side())));
            // The file name drops the folder, and the sheet name also drops the extension.
            Assert.Equal("Child.SchDoc", symbol.GetState_SheetFileName().GetState_Text());
            Assert.Equal("Child", symbol.GetState_SheetName().GetState_Text());
            Assert.True(symbol.GetState_XSize() >= 15000000);

            // With no target sheet the symbol is still made, on the imperial defaults.
            var unplaced = (SchSheetSymbol)HierarchyCreator.CreateSheetSymbolFromDocument(null,
                new Dictionary<string, string> { { "DocumentPath", "/Board/Child.SchDoc" } }, client, HostObject.Create<IWorkspace>());
            // Without a target sheet and without Reverse, both ports still give entries.
            Assert.Equal(2, unplaced.GetEntries().Count());

            // With no interactive placement running, the symbol is registered at once.
            var view = HostObject.Create<ISCH_GraphicalViewInterface>();
            // The view's object editor has no current editor, which is the case where the symbol
            // is registered immediately.
            var objectEditor = HostObject.Create<IObjectGraphicalEditor>();
            HostObject.Answer(targetServer, "GetFirstGraphicalView", view);
            HostObject.Answer(view, "ObjectEditor", objectEditor);
            HostObject.Answer(objectEditor, "CurrentObjectEditor", (object)null);

            // Returns true, makes the target the symbol's container and puts the symbol at the
            // given coordinates.
            Assert.True(HierarchyCreator.PlaceSheetSymbolOnDocument(symbol, target, false, 1000000, 3000000));
            Assert.Same(target, symbol.GetState_Container());
            Assert.Equal((1000000, 3000000), (symbol.GetState_Location().X, symbol.GetState_Location().Y));
        }

        [Fact]
        public void WhileAnInteractivePlacementRunsTheSymbolIsRegisteredWhenItFinishes()
        {
            // Here the current editor is a placement whose result is Ok, and RegisterCallback
            // captures its second argument as the finishing callback.
            var target = Sheet("/Board/Top.SchDoc", out var targetServer);
            var symbol = HierarchyObjectsCreator.CreateSheetSymbol(TSheetSymbolType.eStandard, "Child.SchDoc", "Child", "", "", TUnitSystem.eImperial);
            var view = HostObject.Create<ISCH_GraphicalViewInterface>();
            var objectEditor = HostObject.Create<IObjectGraphicalEditor>();
            var placement = HostObject.Create<IEditor_GraphicalObject>();
            IInteractiveEventCallback onFinish = null;
            HostObject.Answer(targetServer, "GetFirstGraphicalView", view);
            HostObject.Answer(view, "ObjectEditor", objectEditor);
            HostObject.Answer(objectEditor, "CurrentObjectEditor", placement);
            HostObject.Answer(placement, "GetPlacementResult", TPlacementResult.eResult_Ok);
            HostObject.Answer(objectEditor, "RegisterCallback", args => onFinish = (IInteractiveEventCallback)args[1]);

            // Placement is only scheduled: true comes back, but the symbol has no container yet.
            Assert.True(HierarchyCreator.PlaceSheetSymbolOnDocument(symbol, target, false, 0, 0));
            Assert.Null(symbol.GetState_Container());

            // Firing the captured callback completes the registration on the target.
            onFinish.OnEvent();
            Assert.Same(target, symbol.GetState_Container());
        }
    }
}
