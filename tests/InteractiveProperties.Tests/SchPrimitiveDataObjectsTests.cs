/*
 * Checks schematic primitive data objects made by the provider. A wire and a port read net data
 * through the workspace, a note derives its size from its location and corner, and a sheet symbol
 * wraps its entries. PutOnNet chains sheet, workspace, document and net, so that a data object can
 * go from an object's owner sheet name and handle to its net. That chain holds only for the names
 * passed in. Each edit checked here reaches the host object and, where asserted, sends exactly one
 * begin/end modify pair.
 */
using System.Collections.Generic;
using Interop;
using InteractiveProperties.Providers.SCH.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using RT_PropertiesDataModel;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;

namespace InteractiveProperties.Tests
{
    [Collection("SCH")]
    public class SchPrimitiveDataObjectsTests
    {
        /// <summary>
        /// Each call builds a new factory, which also restarts SchHost and clears its messages.
        /// </summary>
        private static SchPropertyProvider Provider() =>
            new SchPropertyProvider(SchParameterTests.Factory(), HostObject.Create<ISchViewProvider>(), null);

        /// <summary>A wire on a sheet of the free documents project, whose net the document describes.</summary>
        private static ISch_Wire WireOnNet(INetProperties net)
        {
            // The wire sits on "Power.SchDoc" under handle "W1", so only that pair leads to the
            // net.
            var wire = HostObject.Create<ISch_Wire>(typeof(IGraphicalObject));
            HostObject.Answer(wire, "GetState_ObjectId", TObjectId.eWire);
            PutOnNet(wire, "Power.SchDoc", "W1", net);
            return wire;
        }

        /// <summary>Puts an object, by its handle, on a sheet of the free documents project whose document describes the net.</summary>
        internal static void PutOnNet(object schObject, string sheetName, string handle, INetProperties net)
        {
            // The workspace returns the document only for sheetName, and the document returns the
            // net only for handle; any other path or handle gives null. The free documents project
            // is the document's own project.
            var sheet = HostObject.Create<ISch_Document>();
            HostObject.Answer(sheet, "GetState_DocumentName", sheetName);
            HostObject.Answer(schObject, "GetState_OwnerSchDocument", sheet);
            HostObject.Answer(schObject, "GetState_Handle", handle);

            var project = HostObject.Create<RT_Workspace.IProject>();
            var document = HostObject.Create<RT_Workspace.IDocument>();
            HostObject.Answer(document, "DM_Project", project);
            HostObject.Answer(document, "DM_GetNetProperties", a => (string)a[0] == handle ? net : null);
            var workspace = HostObject.Create<RT_Workspace.IWorkspace>();
            HostObject.Answer(workspace, "DM_FreeDocumentsProject", project);
            HostObject.Answer(workspace, "DM_GetDocumentFromPath", a => (string)a[0] == sheetName ? document : null);
            // The answer is set on the shared client, so it stays until another test replaces it.
            HostObject.Answer(SchHost.Client, "GetDXPWorkspace", workspace);
        }

        [Fact]
        public void AWireShowsItsNetAndAnEditGoesBackToTheWire()
        {
            var added = new List<string>();
            var parameterSet = HostObject.Create<ISch_ParameterSet>();
            // Add_Parameter records its first two arguments as name:value, hands a new parameter
            // back through its third argument and reports success.
            HostObject.Answer(parameterSet, "Add_Parameter", a => { added.Add(a[0] + ":" + a[1]); a[2] = HostObject.Create<ISch_Parameter>(); return true; });
            var net = HostObject.Create<INetProperties>();
            HostObject.Answer(net, "GetGlobalName", "VCC");
            HostObject.Answer(net, "GetParameterSet", parameterSet);
            var wire = WireOnNet(net);
            var provider = Provider();

            var dataObject = Assert.IsType<SchWireDataObject>(provider.CreateDataObjectFromExternalObject(wire));
            dataObject.Initialize();
            Assert.Equal("VCC", dataObject.NetName);
            // A wire whose net is found is editable.
            Assert.False(dataObject.IsReadOnly);

            dataObject.LineStyle = TLineStyle.tsDashDotted;
            Assert.Equal(TLineStyle.tsDashDotted, wire.GetState_LineStyle());
            Assert.Equal(new[] { Rt_Core.SchMessageID.eMessage_BeginModify, Rt_Core.SchMessageID.eMessage_EndModify }, SchHost.Messages);

            // Marking the net as a power net adds a supply rule to the net's parameter set.
            dataObject.PowerNet = true;
            // Only the one supply rule reaches the parameter set.
            Assert.Equal(new[] { "Rule:RULEKIND=SupplyNets" }, added);
        }

        [Fact]
        public void APortWithoutANetIsReadOnlyForNetParametersAndItsNameGoesBackToThePort()
        {
            // This workspace answers nothing, so the port finds no net. It is read-only, adding a
            // net parameter returns null, and it has no net rules.
            HostObject.Answer(SchHost.Client, "GetDXPWorkspace", HostObject.Create<RT_Workspace.IWorkspace>());
            var port = HostObject.Create<ISch_Port>(typeof(IGraphicalObject), typeof(ISchPort));
            HostObject.Answer(port, "GetState_ObjectId", (TObjectId)38);

            var dataObject = Assert.IsType<SchPortDataObject>(Provider().CreateDataObjectFromExternalObject(port));
            dataObject.Initialize();
            Assert.True(dataObject.IsReadOnly);
            Assert.Null(dataObject.AddParameter("Rule", "RULEKIND=SupplyNets"));
            Assert.Empty(dataObject.NetRules);

            dataObject.Name = "CLK";
            Assert.Equal("CLK", port.GetState_Name());
            Assert.Equal(new[] { Rt_Core.SchMessageID.eMessage_BeginModify, Rt_Core.SchMessageID.eMessage_EndModify }, SchHost.Messages);
        }

        [Fact]
        public void ANotesSizeIsTheDistanceToItsCornerAndItsAuthorGoesBackToTheNote()
        {
            var note = HostObject.Create<ISch_Note>(typeof(IGraphicalObject));
            HostObject.Answer(note, "GetState_ObjectId", TObjectId.eObjectId_Sch_Note);
            // Size is the corner minus the location: 400 − 100 = 300 across. Setting Height to 50
            // moves the corner's Y to 40 + 50 = 90 and keeps its X at 400.
            HostObject.Answer(note, "GetState_Location", new rt_basic.TLocation { X = 100, Y = 40 });
            note.SetState_Corner(new rt_basic.TLocation { X = 400, Y = 240 });

            var dataObject = Assert.IsType<SchNoteDataObject>(Provider().CreateDataObjectFromExternalObject(note));
            dataObject.Initialize();
            Assert.Equal(300, dataObject.Width);

            dataObject.Height = 50;
            Assert.Equal(new rt_basic.TLocation { X = 400, Y = 90 }, note.GetState_Corner());
            dataObject.Author = "QA";
            Assert.Equal("QA", note.GetState_Author());
        }

        [Fact]
        public void ASheetSymbolListsItsEntriesAndAnEntryRenameGoesBackToTheEntry()
        {
            var entry = HostObject.Create<ISch_SheetEntry>(typeof(IGraphicalObject));
            entry.SetState_Name("DATA");
            // The null after the entry ends the iteration; dequeuing past it would throw.
            var yielded = new Queue<ISch_BasicContainer>(new ISch_BasicContainer[] { entry, null });
            var iterator = HostObject.Create<ISch_Iterator>();
            HostObject.Answer(iterator, "FirstSchObject", a => yielded.Dequeue());
            HostObject.Answer(iterator, "NextSchObject", a => yielded.Dequeue());
            var symbol = HostObject.Create<ISch_SheetSymbol>(typeof(IGraphicalObject));
            HostObject.Answer(symbol, "GetState_ObjectId", TObjectId.eSheetSymbol);
            // The same iterator is returned on every call, so it can be walked only once.
            HostObject.Answer(symbol, "SchIterator_Create", iterator);

            var dataObject = Assert.IsType<SchSheetSymbolDataObject>(Provider().CreateDataObjectFromExternalObject(symbol));
            dataObject.Initialize();
            var wrapper = Assert.IsType<SchSheetEntryWrapper>(Assert.Single(dataObject.SheetEntries));
            Assert.Equal("DATA", wrapper.EntryName);

            // Renaming through the wrapper writes the entry's name inside one modify pair.
            wrapper.EntryName = "ADDR";
            Assert.Equal("ADDR", entry.GetState_Name());
            Assert.Equal(new[] { Rt_Core.SchMessageID.eMessage_BeginModify, Rt_Core.SchMessageID.eMessage_EndModify }, SchHost.Messages);
        }
    }
}
