/*
 * Checks a range of simple graphical view models over data objects that SchPropertyProvider
 * creates through the classic helper. The objects covered are round rectangles, lines, sheet file
 * names and sheet names, blankets, NoERC markers, labels, text frames and probes. Each test primes
 * host answers, sets DataObjects, changes one view-model property and reads the result back from
 * the host. Two tests go through shared SchHost state, and one restores it in a finally block so
 * later tests in the SCH collection are not affected.
 */
using System.Collections.Generic;
using System.Linq;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Rt_Schematic;
using Xunit;

namespace InteractiveProperties.Tests
{
    /// <summary>The simple graphical view models of 115 over the data objects the provider makes.</summary>
    [Collection("SCH")]
    public class SchGraphicalViewModelsTests
    {
        [Fact]
        public void ARoundRectanglesSizeMovesItsCornerFromTheLocation()
        {
            // The object id is given as a number here, not as a named TObjectId.
            var dataObject = SchClassicViewModelsTests.DataObject<ISch_RoundRectangle>((TObjectId)10, false, out var host);
            host.SetState_Location(new rt_basic.TLocation { X = 100, Y = 50 });
            host.SetState_Corner(new rt_basic.TLocation { X = 150, Y = 90 });
            var viewModel = new SchRoundRectangleViewModel();
            ((IViewModel)viewModel).DataObjects = new[] { dataObject };
            // Width is the corner's X minus the location's X: 150 - 100 = 50.
            Assert.Equal(50, (int)viewModel.Width);

            // Size edits move the corner and leave the location fixed. Width 300 puts X at 100 +
            // 300 = 400, and height 20 puts Y at 50 + 20 = 70.
            viewModel.Width = 300;
            viewModel.Height = 20;
            Assert.Equal(400, host.GetState_Corner().X);
            Assert.Equal(70, host.GetState_Corner().Y);
        }

        /// <summary>A mixed selection shows the first line's width as not defined; a chosen width reaches every line.</summary>
        [Fact]
        public void LinesOfTwoWidthsShowTheFirstAsNotDefinedAndAnEditReachesEveryLine()
        {
            var hosts = new List<ISch_Line>();
            var viewModel = new SchLineViewModel();
            ((IViewModel)viewModel).DataObjects = new[] { TSize.eSmall, TSize.eMedium, TSize.eMedium }.Select(size =>
            {
                var dataObject = SchClassicViewModelsTests.DataObject<ISch_Line>(TObjectId.eLine, false, out var host);
                host.SetState_LineWidth(size);
                hosts.Add(host);
                return dataObject;
            }).ToList();
            var lineWidth = viewModel.GetPropertyByName(nameof(viewModel.LineWidth));

            // With mixed widths the view model still shows the first line's value, eSmall, but
            // reports the property as not defined.
            Assert.Equal(TSize.eSmall, viewModel.LineWidth);
            Assert.False(viewModel.GetPropertyValueDefined(lineWidth));

            viewModel.LineWidth = TSize.eLarge;
            Assert.All(hosts, host => Assert.Equal(TSize.eLarge, host.GetState_LineWidth()));
            // Once every line holds eLarge, the width counts as defined again.
            Assert.True(viewModel.GetPropertyValueDefined(lineWidth));
        }

        [Fact]
        public void ASheetFileNameOfAReuseBlockCantBeEditedAndItsTextHasNoSpecialStringForm()
        {
            var plain = SchClassicViewModelsTests.DataObject<ISch_SheetFileName>(TObjectId.eSheetFileName, false, out var plainHost);
            // GetState_SchBasicContainer decides the owner: the plain file name sits in an
            // ordinary sheet symbol, the other in a reuse sheet symbol.
            HostObject.Answer(plainHost, "GetState_SchBasicContainer", HostObject.Create<ISch_SheetSymbol>());
            var reuse = SchClassicViewModelsTests.DataObject<ISch_SheetFileName>(TObjectId.eSheetFileName, false, out var reuseHost);
            HostObject.Answer(reuseHost, "GetState_SchBasicContainer", HostObject.Create<ISch_ReuseSheetSymbol>());
            var viewModel = new SchSheetFileNameViewModel(null);
            IViewModel panel = viewModel;

            panel.DataObjects = new[] { plain };
            Assert.True(viewModel.TextIsEnabled);
            panel.DataObjects = new[] { plain, reuse };
            // One file name inside a reuse sheet symbol is enough to disable Text for the whole
            // selection.
            Assert.False(viewModel.TextIsEnabled);

            // The sheet file name view model offers the special string form for X but not for
            // Text, and the round rectangle view model offers it for neither.
            Assert.False(panel.CanShowSpecialStringForm(Property("Text")));
            Assert.True(panel.CanShowSpecialStringForm(Property("X")));
            Assert.False(new SchRoundRectangleViewModel().CanShowSpecialStringForm(Property("X")));
        }

        [Fact]
        public void HidingASheetNamesTextHidesItOnTheSheetSymbol()
        {
            var dataObject = SchClassicViewModelsTests.DataObject<ISch_SheetName>((TObjectId)30, false, out var host);
            var viewModel = new SchSheetNameViewModel(null);
            ((IViewModel)viewModel).DataObjects = new[] { dataObject };

            // Turning ShowText off sets the host's hidden flag, and ShowText reads back as false
            // from that flag.
            viewModel.ShowText = false;
            Assert.True(host.GetState_IsHidden());
            Assert.False(viewModel.ShowText);
        }

        [Fact]
        public void CollapsingABlanketReachesTheHost()
        {
            var dataObject = SchClassicViewModelsTests.DataObject<ISch_Blanket>(TObjectId.eBlanket, false, out var host);
            var viewModel = new SchBlanketViewModel();
            ((IViewModel)viewModel).DataObjects = new[] { dataObject };

            viewModel.Collapsed = true;
            viewModel.LineStyle = TLineStyle.eDashed;
            Assert.True(host.GetState_Collapsed());
            Assert.Equal(TLineStyle.eDashed, host.GetState_LineStyle());
        }

        [Fact]
        public void SuppressingAllAppliesAtOnceButLiftingItWaitsForTheViolationEditor()
        {
            // The NoERC host also implements INoERC, and the same extra interface is given to the
            // second host answered just below.
            var dataObject = SchClassicViewModelsTests.DataObject<ISch_NoERC>(TObjectId.eObjectId_Sch_NoERC, false, out var host, typeof(SCHInterfaces.INoERC));
            HostObject.Answer(host, "I_Replicate_SetOriginal", HostObject.Create<ISch_NoERC>(typeof(SCHInterfaces.INoERC)));
            var viewModel = new SchNoERCViewModel();
            ((IViewModel)viewModel).DataObjects = new[] { dataObject };

            // Turning SuppressAll on applies at once and keeps the violation list hidden.
            viewModel.SuppressAll = true;
            Assert.True(host.GetSuppressAll());
            Assert.False(viewModel.IsViolationListVisible);

            // While Import_FromUser_MultipleNoErc answers false, clearing SuppressAll leaves the
            // host suppressed. Only a true answer lets the flag be lifted.
            HostObject.Answer(host, "Import_FromUser_MultipleNoErc", false);
            viewModel.SuppressAll = false;
            Assert.True(host.GetSuppressAll());

            HostObject.Answer(host, "Import_FromUser_MultipleNoErc", true);
            viewModel.SuppressAll = false;
            Assert.False(host.GetSuppressAll());
        }

        [Fact]
        public void ALabelOffersTheSheetsParametersAsSpecialStringsInNaturalOrder()
        {
            var dataObject = SchClassicViewModelsTests.DataObject<ISch_Label>(TObjectId.eLabel, false, out var host);
            var document = HostObject.Create<ISch_Document>();
            HostObject.Answer(host, "GetState_OwnerSchDocument", document);
            // Four parameters are given, one of them twice, in an order that is not sorted.
            var parameters = new[] { "Title", "Sheet10", "Sheet9", "Title" }.Select(name =>
            {
                var parameter = HostObject.Create<ISch_Parameter>();
                HostObject.Answer(parameter, "GetState_Name", name);
                return parameter;
            }).ToList();
            var iterator = HostObject.Create<ISch_Iterator>();
            var next = 0;
            // FirstSchObject resets the shared counter to 0, so each pass of the iterator starts
            // again at the first parameter. NextSchObject returns null after the last one, which
            // ends the walk.
            HostObject.Answer(iterator, "FirstSchObject", a => parameters[next = 0]);
            HostObject.Answer(iterator, "NextSchObject", a => ++next < parameters.Count ? parameters[next] : null);
            HostObject.Answer(document, "SchIterator_Create", iterator);
            var viewModel = new SchLabelViewModel();
            ((IViewModel)viewModel).DataObjects = new[] { dataObject };

            // Duplicates are dropped and names sort in natural order, so Sheet9 comes before
            // Sheet10, and each name gets a leading "=".
            Assert.Equal(new[] { "=Sheet9", "=Sheet10", "=Title" }, viewModel.SpecialStrings);
        }

        [Fact]
        public void AChosenSpecialStringGoesIntoTheTextFramesTextAtTheCaret()
        {
            var dataObject = SchClassicViewModelsTests.DataObject<ISch_TextFrame>(TObjectId.eTextFrame, false, out var host);
            host.SetState_Text("AB CD");
            var viewModel = new SchTextFrameViewModel { IsOpenSpecialStrings = true };
            ((IViewModel)viewModel).DataObjects = new[] { dataObject };
            // The caret is at 2 with three characters selected, " CD" in "AB CD".
            viewModel.TextSelectionStart = 2;
            viewModel.TextSelectionLength = 3;

            viewModel.AddSpecialStringCommand.Execute("=Title");
            // The selection is not replaced: " =Title " (eight characters, with a space on each
            // side) goes in at the caret. This gives "AB =Title  CD", moves the caret to 2 + 8 =
            // 10, empties the selection and closes the special string list.
            Assert.Equal("AB =Title  CD", host.GetState_Text());
            Assert.Equal(10, viewModel.TextSelectionStart);
            Assert.Equal(0, viewModel.TextSelectionLength);
            Assert.False(viewModel.IsOpenSpecialStrings);
        }

        [Fact]
        public void ATextFramesReferenceIsFoundWithOrWithoutItsObjectType()
        {
            SchHost.Start();
            var project = HostObject.Create<RT_Workspace.IProject>();
            // Builds the chain from the workspace's focused project to its flattened document,
            // then to the reference object manager, which holds one net reference with the handle
            // N1.
            HostObject.Answer(SchHost.Client.GetDXPWorkspace(), "DM_FocusedProject", project);
            var flattened = HostObject.Create<RT_Workspace.IDocument>();
            HostObject.Answer(project, "DM_DocumentFlattened", flattened);
            var manager = HostObject.Create<RT_Workspace.IReferenceObjectManager>();
            HostObject.Answer(flattened, "DM_GetReferenceObjectManager", manager);
            HostObject.Answer(manager, "GetAvailableObjectTypesCount", 1);
            HostObject.Answer(manager, "GetAvailableObjectType", RT_Workspace.TWorkspaceObjectId.RWOB_Nets);
            HostObject.Answer(manager, "GetReferenceObjectsCount", 1);
            var reference = HostObject.Create<RT_Workspace.IReferenceObject>();
            HostObject.Answer(reference, "SchHandle", "N1");
            HostObject.Answer(manager, "GetReferenceObject", reference);
            HostObject.Answer(manager, "GetJsonByReferenceObject", "{\"Id\":\"N1\",\"ObjectType\":2}");
            var net = HostObject.Create<RT_Workspace.INet>();
            HostObject.Answer(net, "DM_ShortDescriptorString", "GND");
            // DM_GetNet finds only N1, so any other id yields no net.
            HostObject.Answer(flattened, "DM_GetNet", a => (string)a[0] == "N1" ? net : null);
            var viewModel = new SchTextFrameViewModel();

            try
            {
                // The JSON reference resolves to the net's descriptor whether or not it carries
                // ObjectType. An unknown id gives null.
                Assert.Equal("GND", viewModel.GetComponentText("{\"Id\":\"N1\",\"ObjectType\":2}"));
                Assert.Equal("GND", viewModel.GetComponentText("{\"Id\":\"N1\"}"));
                Assert.Null(viewModel.GetComponentText("{\"Id\":\"N2\"}"));
            }
            finally
            {
                // The focused project lives on the shared workspace, so it is cleared even if an
                // assertion fails. Otherwise later tests would see this project.
                HostObject.Answer(SchHost.Client.GetDXPWorkspace(), "DM_FocusedProject", (object)null);
            }
        }

        [Fact]
        public void AProbesNameAndValueAreItsParametersAndAPlainProbeHasNoValue()
        {
            var dataObject = SchClassicViewModelsTests.DataObject<ISch_Probe>(TObjectId.eProbe, false, out var host, typeof(SCHInterfaces.IProbe));
            var probeName = HostObject.Create<SCHInterfaces.ISchParameter>();
            HostObject.Answer(host, "GetState_ProbeName", probeName);
            // The probe has a name parameter but no value display parameter.
            HostObject.Answer(host, "GetState_ValueDisplay", (object)null);
            var viewModel = new SchProbeViewModel(null, null, null);
            ((IViewModel)viewModel).DataObjects = new[] { dataObject };

            viewModel.ProbeName = "V(OUT)";
            viewModel.NameVisible = false;
            // Name edits go into the probe name parameter: its text and its hidden flag.
            Assert.Equal("V(OUT)", probeName.GetState_Text());
            Assert.True(probeName.GetState_IsHidden());

            viewModel.ProbeValue = "3.3V";
            // With no value display, a written value is dropped: ProbeValue reads null and
            // ValueVisible false, and GraphicYSpacing is 1.
            Assert.Null(viewModel.ProbeValue);
            Assert.False(viewModel.ValueVisible);
            Assert.Equal(1, viewModel.GraphicYSpacing);
        }

        private static IViewModelProperty Property(string name)
        {
            // Creates a view-model property that answers only its Name, which is all
            // CanShowSpecialStringForm is given here.
            var property = HostObject.Create<IViewModelProperty>();
            HostObject.Answer(property, "Name", name);
            return property;
        }
    }
}
