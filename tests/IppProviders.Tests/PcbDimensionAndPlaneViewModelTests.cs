/*
 * Checks PCB view models and their behaviors for dimensions, split planes, and interactive routing
 * and tuning processes. The tests cover what a row shows for the selection, which rows are visible
 * or enabled, and whether edits reach the host objects. Show installs a new change accumulation
 * service in the static dependencies provider before handing the data objects to the view model,
 * so every test starts from a fresh service. Behaviors are built over a view model and asked about
 * rows by property name. Several tests change a host answer afterwards and query again, showing
 * that the behavior reads the current state.
 */
using System;
using System.Linq;
using System.Threading;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using PCBInterfaces;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbDimensionAndPlaneViewModelTests
    {
        /// <summary>
        /// Each access creates a new helper host object.
        /// </summary>
        private static IDataObjectHelper Helper => HostObject.Create<IDataObjectHelper>();

        private static T Show<T>(T viewModel, params IDataObject[] dataObjects) where T : BaseViewModel
        {
            // The program resolves the views' change accumulation service once, from its container.
            var accumulation = Activator.CreateInstance(typeof(BaseViewModel).Assembly.GetType("Melnotro.Designer.InteractiveProperties.Views.ChangeAccumulationService"), true);
            // The property is static, so SetValue gets null as its target, and each Show call
            // replaces the service for every view model.
            typeof(BaseViewModelDependenciesProvider).GetProperty(nameof(BaseViewModelDependenciesProvider.ChangeAccumulationService)).SetValue(null, accumulation);
            ((IViewModel)viewModel).DataObjects = dataObjects;
            return viewModel;
        }

        private static IPCB_LinearDimension LinearDimension(int precision, bool trueType)
        {
            // The dimension also implements IPCB_Dimension2 and IPCB_Primitive2; the tests rely on
            // its getters returning what these setters store.
            var dimension = HostObject.Create<IPCB_LinearDimension>(typeof(IPCB_Dimension2), typeof(IPCB_Primitive2));
            dimension.SetState_TextPrecision(precision);
            dimension.SetState_UseTTFonts(trueType);
            return dimension;
        }

        /// <summary>The panel shows the precision the selected dimensions share and writes an edit to each of them.</summary>
        [Fact]
        public void DimensionPrecisionIsSharedByTheSelectionAndWrittenToEveryDimension()
        {
            // Both hosts start at precision 2, so the selection shares one value.
            var hosts = new[] { LinearDimension(2, false), LinearDimension(2, false) };
            var viewModel = Show(new PcbLinearDimensionViewModel(HostObject.Create<INavigationPcbService>()),
                hosts.Select(h => (IDataObject)new PcbLinearDimensionDataObject(h, Helper)).ToArray());

            Assert.Equal(2, viewModel.TextPrecision);
            // Enumerable.Range(0, 7) gives 0 through 6, the choices the precision row must offer,
            // boxed to object to match the possible values.
            Assert.Equal(Enumerable.Range(0, 7).Cast<object>(), viewModel.GetPropertyPossibleValues(typeof(PcbDimensionViewModel).GetProperty(nameof(PcbDimensionViewModel.TextPrecision))));

            // Setting the value once must write 4 to each host and read back as the shared 4.
            viewModel.TextPrecision = 4;

            Assert.All(hosts, h => Assert.Equal(4, h.GetState_TextPrecision()));
            Assert.Equal(4, viewModel.TextPrecision);
        }

        /// <summary>
        /// The TrueType or stroke font rows show for the text kind the selection has, and the sample
        /// is read-only.
        /// </summary>
        [Fact]
        public void DimensionFontRowsFollowTheTextKindAndTheSampleIsReadOnly()
        {
            var viewModel = Show(new PcbLinearDimensionViewModel(HostObject.Create<INavigationPcbService>()),
                new PcbLinearDimensionDataObject(LinearDimension(1, true), Helper));
            // The behavior answers for the rows of the view model it is built over.
            var behavior = new PcbDimensionBehavior(viewModel);

            // A TrueType dimension shows the TrueType font row and hides the stroke font row.
            Assert.True(behavior.GetPropertyVisible(nameof(PcbDimensionViewModel.TrueTypeSettingsFont)));
            Assert.False(behavior.GetPropertyVisible(nameof(PcbDimensionViewModel.StrokeSettingsFont)));
            // The sample row is disabled.
            Assert.False(behavior.GetPropertyEnabled(nameof(PcbDimensionViewModel.Sample)));

            // A new view model and behavior over a stroke-font dimension, which must swap the two
            // font rows.
            viewModel = Show(new PcbLinearDimensionViewModel(HostObject.Create<INavigationPcbService>()),
                new PcbLinearDimensionDataObject(LinearDimension(1, false), Helper));
            behavior = new PcbDimensionBehavior(viewModel);

            Assert.False(behavior.GetPropertyVisible(nameof(PcbDimensionViewModel.TrueTypeSettingsFont)));
            Assert.True(behavior.GetPropertyVisible(nameof(PcbDimensionViewModel.StrokeSettingsFont)));
        }

        /// <summary>A leader ending in an arrow offers the arrow size; one ending in a dot offers the dot size.</summary>
        [Fact]
        public void LeaderDimensionOffersTheArrowOrTheDotSizeByItsArrowStyle()
        {
            // Nothing is answered on the leader, so it starts with the arrow style and the arrow
            // size row shows.
            var leader = HostObject.Create<IPCB_LeaderDimension>(typeof(IPCB_Dimension2), typeof(IPCB_Primitive2));
            var viewModel = Show(new PcbLeaderDimensionViewModel(HostObject.Create<INavigationPcbService>()),
                new PcbLeaderDimensionDataObject(leader, Helper));
            var behavior = new PcbLeaderDimensionBehavior(viewModel);

            Assert.True(behavior.GetPropertyVisible(nameof(PcbLeaderDimensionViewModel.ArrowSize)));
            Assert.False(behavior.GetPropertyVisible(nameof(PcbLeaderDimensionViewModel.DotSize)));

            // Choosing the dot style writes Dot to the host leader. The same behavior then swaps
            // the size rows, so it reads the current style rather than one taken when it was
            // created.
            viewModel.ArrowStyle = PcbLeaderDimensionArrowStyle.Dot;

            Assert.True(leader.GetState_Dot());
            Assert.False(behavior.GetPropertyVisible(nameof(PcbLeaderDimensionViewModel.ArrowSize)));
            Assert.True(behavior.GetPropertyVisible(nameof(PcbLeaderDimensionViewModel.DotSize)));
        }

        /// <summary>
        /// Repouring pours the first selected plane while the panel says so, then reports it done
        /// and clears the notice; a plane outside the board hides the extra actions.
        /// </summary>
        [Fact]
        public void SplitPlaneRepourPoursThePlaneWithProgressNoticesAndAPlaneOffTheBoardHidesActions()
        {
            var plane = HostObject.Create<IPCB_SplitPlane>();
            // A non-zero address and a place on the board, so the plane counts as present and its
            // extra actions are offered.
            HostObject.Answer(plane, "I_ObjectAddress", new IntPtr(1));
            HostObject.Answer(plane, "GetState_InBoard", true);
            var shown = new System.Collections.Generic.List<string>();
            var poured = 0;
            var viewModel = Show(new PcbSplitPlaneViewModel(HostObject.Create<INavigationPcbService>(), HostObject.Create<ISettingsService>()),
                new PcbSplitPlaneDataObject(plane, Helper));
            // Set after the view model exists so the answer can capture it; at each pour it
            // records the notices shown at that moment.
            HostObject.Answer(plane, "Pour", a => { poured++; shown.AddRange(viewModel.NotificationMessages.Select(m => m.Message)); return null; });
            Assert.True(viewModel.IsExtraActionAvailable);

            // The pour may finish after Execute returns, so the test waits up to 5000 ms for
            // exactly one pour and for the notices to clear. SpinUntil returns false on timeout,
            // and the assertion then fails.
            viewModel.RepourPolygonCommand.Execute(null);
            Assert.True(SpinWait.SpinUntil(() => poured == 1 && !viewModel.HaveNotifications, 5000));

            // Exactly one notice, "Repouring...", was showing while the plane was poured.
            Assert.Equal(new[] { "Repouring..." }, shown);
            // Answering false afterwards hides the extra actions at once, so availability is read
            // from the host on each access.
            HostObject.Answer(plane, "GetState_InBoard", false);
            Assert.False(viewModel.IsExtraActionAvailable);
        }

        /// <summary>A plane whose host object is gone is not poured; its pour settings are written to the plane.</summary>
        [Fact]
        public void SplitPlaneIsNotPouredOnceItsHostObjectIsGoneAndItsSettingsAreWrittenThrough()
        {
            // No address is answered, so the plane counts as gone.
            var plane = HostObject.Create<IPCB_SplitPlane>();
            var poured = 0;
            HostObject.Answer(plane, "Pour", a => { poured++; return null; });
            var dataObject = new PcbSplitPlaneDataObject(plane, Helper);

            // Pouring a gone plane does nothing, while the setting below still reaches the host.
            dataObject.PourSplitPlane();
            dataObject.NeckWidthThreshold = 120;

            Assert.Equal(0, poured);
            Assert.Equal(120, plane.GetState_NeckWidthThreshold());
        }

        /// <summary>
        /// A line route placing a keepout is titled as one and offers which objects it blocks;
        /// a plain track offers none of those rows. A blocked object is written to the process.
        /// </summary>
        [Fact]
        public void LineRoutingOffersTheKeepoutRowsOnlyWhilePlacingAKeepout()
        {
            // The process also implements IPCB_KeepoutRestrictions, which is where the keepout
            // flags are written.
            var process = HostObject.Create<IPCB_InteractiveLineRoutingProcess>(typeof(IPCB_KeepoutRestrictions));
            HostObject.Answer(process, "GetState_PlacingKeepOuts", true);
            var viewModel = Show(new PcbLineRoutingInteractiveProcessViewModel(), new PcbLineRoutingInteractiveProcessDataObject(process, Helper));
            var behavior = new PcbLineRoutingInteractiveProcessKeepoutBehavior(viewModel);

            // While placing keepouts, the title gains the "Keepout - " prefix.
            Assert.Equal("Keepout - Track", viewModel.DataObjectTypeDisplayName);
            Assert.True(behavior.GetPropertyVisible(InteractiveProcessKeepoutPropertyNames.IsKeepoutForVia));
            // Setting the via keepout flag must write it to the process through
            // IPCB_KeepoutRestrictions.
            viewModel.IsKeepoutForVia = true;
            Assert.True(((IPCB_KeepoutRestrictions)process).GetState_IsKeepoutForVia());

            // A new view model and behavior are built after the answer changes, so the plain track
            // case starts from scratch.
            HostObject.Answer(process, "GetState_PlacingKeepOuts", false);
            viewModel = Show(new PcbLineRoutingInteractiveProcessViewModel(), new PcbLineRoutingInteractiveProcessDataObject(process, Helper));
            behavior = new PcbLineRoutingInteractiveProcessKeepoutBehavior(viewModel);

            Assert.Equal("Track", viewModel.DataObjectTypeDisplayName);
            Assert.False(behavior.GetPropertyVisible(InteractiveProcessKeepoutPropertyNames.IsKeepoutForVia));
            // The current layer row stays visible for a plain track.
            Assert.True(behavior.GetPropertyVisible(nameof(PcbLineRoutingInteractiveProcessViewModel.CurrentLayer)));
        }

        /// <summary>
        /// Tuning a differential pair offers the source pairs only when the target length comes
        /// from a pair; the pair's name row follows whether the pair has one.
        /// </summary>
        [Fact]
        public void DiffPairTuningOffersTheSourcePairsOnlyInPairMode()
        {
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            HostObject.Answer(DXP.GlobalVars.Client, "GetInternalOptions", HostObject.Create<RT_ClientServerInterface.IInternalOptions>());
            // The settings also implement the accordion maker settings and interactive process
            // interfaces.
            var settings = HostObject.Create<IPCB_AccordionDiffPairMakerSettings>(typeof(IPCB_AccordionMakerSettings), typeof(IPCB_InteractiveProcess));
            // Pair mode takes the target length from a pair, so the source pairs row shows.
            HostObject.Answer(settings, "GetState_TargetLengthMode", TTargetLengthMode.ePairMode);
            var viewModel = Show(new PcbDiffPairLengthTuningInteractiveProcessViewModel(HostObject.Create<ISettingsService>()),
                new PcbDiffPairLengthTuningInteractiveProcessDataObject(settings, Helper));
            var behavior = new PcbDiffPairLengthTuningInteractiveProcessBehavior(viewModel);

            Assert.True(behavior.GetPropertyVisible("IsVisibleSourceDiffPairs"));

            // After the mode changes, Reload re-reads the process, and the same behavior then
            // hides the source pairs row.
            HostObject.Answer(settings, "GetState_TargetLengthMode", TTargetLengthMode.eBoardDiffPairAccordion);
            viewModel.Reload();
            Assert.False(behavior.GetPropertyVisible("IsVisibleSourceDiffPairs"));
        }

        private static IPCB_Net Net(string name)
        {
            var net = HostObject.Create<IPCB_Net>();
            HostObject.Answer(net, "I_ObjectAddress", new IntPtr(1));
            HostObject.Answer(net, "GetState_Name", name);
            return net;
        }

        /// <summary>
        /// Multi-routing takes the bus gap from the clearance rule, and lists each net of the bus
        /// once by name and class, skipping empty entries.
        /// </summary>
        [Fact]
        public void MultiRouteTakesTheGapFromTheRuleAndListsEachNetOnce()
        {
            var process = HostObject.Create<IPCB_InteractiveMultiRoutingProcess>();
            // The clearance rule gives 80, which UseGapFromRule must copy into the bus spacing.
            HostObject.Answer(process, "GetState_GetMinClearanceFromRule", 80);
            // Four entries: D0, null, D1 and D0 again. The list must come out as D0 and D1,
            // dropping the null and the second D0.
            var nets = new[] { Net("D0"), null, Net("D1"), Net("D0") };
            var netList = HostObject.Create<IPCB_NetList>();
            HostObject.Answer(netList, "GetCount", nets.Length);
            // Indexes straight into the array, so index 1 returns null.
            HostObject.Answer(netList, "GetNetByIndex", a => nets[(int)a[0]]);
            HostObject.Answer(process, "GetState_NetList", netList);
            var helper = HostObject.Create<IPcbDataObjectHelper>();
            // Every net is placed in the class "Bus".
            HostObject.Answer(helper.PcbHelperService, "GetClassNameForNet", a => "Bus");
            var dataObject = new PcbMultiRouteInteractiveProcessDataObject(process, helper);

            dataObject.UseGapFromRule();

            Assert.Equal(80, process.GetState_BusSpacing());
            // The spacing must be set on the process and read back the same through the data
            // object.
            Assert.Equal(80, dataObject.BusSpacing);
            Assert.Equal(new[] { "D0", "D1" }, dataObject.NetList.Select(n => n.Name));
            Assert.All(dataObject.NetList, n => Assert.Equal("Bus", n.NetClass));
            // A data object built without a process has an empty net list rather than throwing.
            Assert.Empty(new PcbMultiRouteInteractiveProcessDataObject().GetNetsList());
        }
    }
}
