/*
 * Exercises the schematic pin, net label, power port and harness view models and data objects
 * against host objects whose calls are answered from lists and closures. The pin function commands
 * must change the host pin's defined functions, and a pin's owner part must be editable only for a
 * multi-part component. A net label must gather net names from every sheet of a flattened project.
 * A power port must report its net's name and add a rule when marked high speed, and harness entry
 * and connector edits must reach the host. Most tests build the data object through
 * SchClassicViewModelsTests.DataObject and hand it over through IViewModel.DataObjects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using RT_PropertiesDataModel;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;

namespace InteractiveProperties.Tests
{
    /// <summary>The pin and net view models of 115 (and the net data of 114 they stand on).</summary>
    [Collection("SCH")]
    public class SchNetViewModelsTests
    {
        /// <summary>A pin whose alternate functions are kept in the list, one-based as the host counts them.</summary>
        private static SchPinViewModel PinViewModel(List<string> functions)
        {
            var dataObject = SchClassicViewModelsTests.DataObject<ISch_Pin>((TObjectId)37, false, out var pin, typeof(ISchPin));
            HostObject.Answer(pin, "GetDefinedFunctionsCount", functions.Count);
            // GetDefinedFunction is called with a one-based index, so index 1 reads functions[0].
            HostObject.Answer(pin, "GetDefinedFunction", a => functions[(int)a[0] - 1]);
            HostObject.Answer(pin, "ClearDefinedFunctions", a => { functions.Clear(); return null; });
            // After each add, the count answer is set again to the new length. A count given once
            // would keep reporting the old size, and later reads would miss the added function.
            HostObject.Answer(pin, "AddDefinedFunction", a => { functions.Add((string)a[0]); HostObject.Answer(pin, "GetDefinedFunctionsCount", functions.Count); return null; });
            var viewModel = new SchPinViewModel(null, null, null);
            ((IViewModel)viewModel).DataObjects = new[] { dataObject };
            return viewModel;
        }

        [Fact]
        public void AFunctionAddedToAPinReachesTheHostPinAndTheTextIsCleared()
        {
            var functions = new List<string> { "GPIO" };
            var viewModel = PinViewModel(functions);

            viewModel.NewFunction = "SPI_CLK";
            // Executing the add command appends NewFunction after the pin's existing functions and
            // then empties NewFunction.
            viewModel.AddFunctionCommand.Execute(null);
            Assert.Equal(new[] { "GPIO", "SPI_CLK" }, functions);
            Assert.Equal(string.Empty, viewModel.NewFunction);

            // The remove command takes the function text as its parameter instead of reading
            // NewFunction.
            viewModel.RemoveFunctionCommand.Execute("GPIO");
            Assert.Equal(new[] { "SPI_CLK" }, functions);
        }

        [Fact]
        public void APinKeepsOneCopyOfAFunctionAndTakesNoBlankOne()
        {
            var functions = new List<string> { "GPIO" };
            var viewModel = PinViewModel(functions);

            viewModel.NewFunction = "GPIO";
            // Adding GPIO a second time still leaves a single GPIO in the list.
            viewModel.AddFunctionCommand.Execute(null);
            viewModel.NewFunction = "  ";
            // Text that is only whitespace makes the add command report that it cannot execute,
            // and executing it anyway adds nothing.
            Assert.False(viewModel.AddFunctionCommand.CanExecute(null));
            viewModel.AddFunctionCommand.Execute(null);
            // Removing a function the pin does not have leaves the list unchanged.
            viewModel.RemoveFunctionCommand.Execute("UART_TX");
            Assert.Equal(new[] { "GPIO" }, functions);
        }

        [Fact]
        public void AFunctionAddedToOrRemovedFromSeveralPinsKeepsEachPinsOtherFunctions()
        {
            var first = new List<string> { "GPIO", "UART_TX" };
            var second = new List<string> { "GPIO", "SPI_CLK" };
            var viewModel = PinViewModel(first);
            ((IViewModel)viewModel).DataObjects = ((IViewModel)viewModel).DataObjects.Concat(((IViewModel)PinViewModel(second)).DataObjects).ToArray();

            viewModel.NewFunction = "I2C_SDA";
            viewModel.AddFunctionCommand.Execute(null);
            viewModel.RemoveFunctionCommand.Execute("GPIO");
            // I2C_SDA is appended to both lists and GPIO is dropped from both, while each pin
            // keeps its own other entry.
            Assert.Equal(new[] { "UART_TX", "I2C_SDA" }, first);
            Assert.Equal(new[] { "SPI_CLK", "I2C_SDA" }, second);
        }

        [Fact]
        public void APinsOwnerPartCanBeChosenOnlyInAMultiPartComponent()
        {
            // Runs once with a single-part owner component and once with a multi-part one.
            foreach (var multiPart in new[] { false, true })
            {
                var dataObject = SchClassicViewModelsTests.DataObject<ISch_Pin>((TObjectId)37, false, out var pin, typeof(ISchPin));
                var component = HostObject.Create<ISch_Component>();
                HostObject.Answer(component, "IsMultiPartComponent", multiPart);
                HostObject.Answer(pin, "OwnerSchComponent", component);
                var viewModel = new SchPinViewModel(null, null, null);
                ((IViewModel)viewModel).DataObjects = new[] { dataObject };

                // SchPinBehavior decides whether OwnerPartId is editable, and its answer must
                // match the component's IsMultiPartComponent.
                Assert.Equal(multiPart, new SchPinBehavior(viewModel).GetPropertyEnabled(nameof(SchPinViewModel.OwnerPartId)));
            }
        }

        [Fact]
        public void ANetLabelOffersTheNetNamesOfEverySchematicSheetOfItsFlattenedProject()
        {
            // SchHost is started before SchHost.Client is given its workspace and document answers
            // below.
            SchHost.Start();
            // Builds a sheet whose iterator yields one object, carrying the given text as its net
            // name, and then null to end the walk.
            ISch_Document Sheet(string path, string name)
            {
                var sheet = HostObject.Create<ISch_Document>(typeof(ISchDocument));
                HostObject.Answer(sheet, "GetState_DocumentName", path);
                var label = HostObject.Create<ISch_BasicContainer>();
                HostObject.Answer(label, "GetState_Text", name);
                var iterator = HostObject.Create<ISch_Iterator>();
                HostObject.Answer(iterator, "FirstSchObject", label);
                HostObject.Answer(iterator, "NextSchObject", (object)null);
                HostObject.Answer(sheet, "SchIterator_Create", iterator);
                return sheet;
            }
            var sheets = new[] { Sheet("Main.SchDoc", "VCC"), Sheet("Io.SchDoc", "DATA") };
            var project = HostObject.Create<RT_Workspace.IProject>();
            // The project reports a flattened hierarchy with two logical documents, whose full
            // paths are the two sheets' document names.
            HostObject.Answer(project, "DM_HierarchyMode", RT_Workspace.TFlattenMode.eFlattenedHierarchy);
            HostObject.Answer(project, "DM_LogicalDocumentCount", 2);
            HostObject.Answer(project, "DM_LogicalDocuments", a =>
            {
                var logical = HostObject.Create<RT_Workspace.IDocument>();
                HostObject.Answer(logical, "DM_FullPath", sheets[(int)a[0]].GetState_DocumentName());
                return logical;
            });
            var document = HostObject.Create<RT_Workspace.IDocument>();
            HostObject.Answer(document, "DM_Project", project);
            var workspace = HostObject.Create<RT_Workspace.IWorkspace>();
            HostObject.Answer(workspace, "DM_GetDocumentFromPath", document);
            // Lookups run in a chain: the workspace gives the document for the label's sheet, that
            // document gives its project, and each logical document's path is opened through
            // GetDocumentByPath to reach its sheet.
            HostObject.Answer(SchHost.Client, "GetDXPWorkspace", workspace);
            HostObject.Answer(SchHost.Client, "GetDocumentKindFromDocumentPath", "SCH");
            HostObject.Answer(SchHost.Client, "GetDocumentByPath", a =>
            {
                var open = HostObject.Create<RT_ClientServerInterface.IServerDocument>(typeof(ISCH_DocumentInterface));
                HostObject.Answer(open, "GetIDataWrapped", sheets.First(sheet => sheet.GetState_DocumentName() == (string)a[0]));
                return open;
            });
            var netLabel = HostObject.Create<ISchNetLabel>(typeof(ISch_BasicContainer));
            HostObject.Answer(netLabel, "GetState_OwnerSchDocument", sheets[0]);

            var netNames = new SchNetLabelNetNames(netLabel);
            netNames.Reload();

            // Names from both sheets are returned as DATA then VCC, which is not the order of the
            // sheets (Main.SchDoc with VCC comes first).
            Assert.Equal(new[] { "DATA", "VCC" }, netNames.Items);
        }

        [Fact]
        public void APowerPortShowsTheNetItNamesAndMarkingItHighSpeedAddsARuleToTheNet()
        {
            var added = new List<string>();
            var parameterSet = HostObject.Create<ISch_ParameterSet>();
            // Add_Parameter records the name and value as name:value and fills its third argument
            // with a new parameter before reporting success.
            HostObject.Answer(parameterSet, "Add_Parameter", a => { added.Add(a[0] + ":" + a[1]); a[2] = HostObject.Create<ISch_Parameter>(); return true; });
            var net = HostObject.Create<INetProperties>();
            HostObject.Answer(net, "GetGlobalName", "GND");
            HostObject.Answer(net, "GetParameterSet", parameterSet);
            var dataObject = (SchPowerPortDataObject)SchClassicViewModelsTests.DataObject<ISch_PowerObject>(TObjectId.ePowerObject, false, out var port);
            // PutOnNet connects the port to the net, so NetName comes from the net's GetGlobalName
            // and HighSpeed reaches the net's parameter set.
            SchPrimitiveDataObjectsTests.PutOnNet(port, "Supply.SchDoc", "P7", net);

            Assert.Equal("GND", dataObject.NetName);
            Assert.False(dataObject.IsReadOnly);
            // Setting HighSpeed adds exactly one parameter to the net: a Rule whose value is
            // RULEKIND=SignalStimulus.
            dataObject.HighSpeed = true;
            Assert.Equal(new[] { "Rule:RULEKIND=SignalStimulus" }, added);
        }
        [Fact]
        public void AHarnessEntrysTypeAndNameGoBackToTheHostEntry()
        {
            var dataObject = SchClassicViewModelsTests.DataObject<ISch_HarnessEntry>(TObjectId.eHarnessEntry, false, out var entry);
            var viewModel = new SchHarnessEntryViewModel();
            ((IViewModel)viewModel).DataObjects = new[] { dataObject };

            // The wrapped object is written to the entry as its harness type, and a null wrapper
            // writes null.
            viewModel.HarnessType = new SchHarnessTypeWrapper((object)"Cable");
            Assert.Equal("Cable", entry.GetState_HarnessType());
            viewModel.HarnessType = null;
            Assert.Null(entry.GetState_HarnessType());
            viewModel.Name = "PWR";
            Assert.Equal("PWR", entry.GetState_Name());
        }
        [Fact]
        public void AHarnessConnectorListsItsEntriesAndHidingItsNameSetsTheHostsHideFlag()
        {
            var entries = new[] { HostObject.Create<ISch_HarnessEntry>(typeof(IGraphicalObject)), HostObject.Create<ISch_HarnessEntry>(typeof(IGraphicalObject)) };
            entries[0].SetState_Name("PWR");
            entries[1].SetState_Name("GND");
            var dataObject = SchClassicViewModelsTests.DataObject<ISch_HarnessConnector>(TObjectId.eHarnessConnector, false, out var connector);
            HostObject.Answer(connector, "SchIterator_Create", a =>
            {
                // A new queue is made on each SchIterator_Create call, so every walk sees both
                // entries from the start; a shared queue would already be empty on a second walk.
                var queue = new Queue<ISch_HarnessEntry>(entries);
                var iterator = HostObject.Create<ISch_Iterator>();
                HostObject.Answer(iterator, "FirstSchObject", b => queue.Count > 0 ? queue.Dequeue() : null);
                HostObject.Answer(iterator, "NextSchObject", b => queue.Count > 0 ? queue.Dequeue() : null);
                return iterator;
            });
            var viewModel = new SchHarnessConnectorViewModel(null);
            ((IViewModel)viewModel).DataObjects = new[] { dataObject };

            // Entries lists the entry names in the order the iterator yields them.
            Assert.Equal(new[] { "PWR", "GND" }, viewModel.Entries.Cast<Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ISchHarnessEntry>().Select(e => e.Entry));
            // Setting ShowName to false sets HideHarnessConnectorType on the host connector, so
            // the host flag holds the inverse of ShowName.
            viewModel.ShowName = false;
            Assert.True(connector.GetState_HideHarnessConnectorType());
        }
    }
}
