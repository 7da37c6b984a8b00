/*
 * Exercises the pad, fill, track and arc view models of the properties panel against scripted host
 * objects. Each test builds host interfaces with HostObject.Create, scripts their getters with
 * HostObject.Answer, wraps them in data objects and then drives a view model or a visibility
 * behavior over that selection. The Pad helper also points the static DXP.GlobalVars.Client at a
 * scripted client whose PCB server lookup answers, so every Pad call resets that shared global
 * before any data object is built. The assertions read host getters back, or ask the view model
 * for summaries and visible rows, to check what a write reached and what the panel shows.
 */
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    /// <summary>
    /// Holds no state of its own: each test builds fresh host objects, and only the static client
    /// set by Pad carries over between tests.
    /// </summary>
    public class PcbPadViewModelTests
    {
        /// <summary>A host pad with a hole, a slot length and, where given, a counter hole on one side.</summary>
        private static PcbPadDataObject Pad(int holeSize, TCounterHoleDirection? counterHoleSide = null, int counterHoleSize = 0, TCounterHoleType counterHoleType = TCounterHoleType.eCounterHoleType_Counterbore)
        {
            // The server module also implements IPCB_ServerInterface, so the same object serves as
            // the module the client returns and as the PCB server interface.
            var server = HostObject.Create<RT_ClientServerInterface.IServerModule>(typeof(IPCB_ServerInterface));
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            // Only the name "PCB" resolves to the server; a lookup by any other name gets null.
            HostObject.Answer(DXP.GlobalVars.Client, "GetServerModuleByName", a => (string)a[0] == "PCB" ? server : null);
            // The pad answers to IPCB_Primitive2 as well as IPCB_Pad4.
            var pad = HostObject.Create<IPCB_Pad4>(typeof(IPCB_Primitive2));
            HostObject.Answer(pad, "GetState_ObjectID", TObjectId.ePadObject);
            HostObject.Answer(pad, "GetState_HoleSize", holeSize);
            // The hole width is the same 5000 for every pad, whatever hole size is passed.
            HostObject.Answer(pad, "GetState_HoleWidth", 5000);
            // With no side given, the pad has no GetProperty_CounterHoles answer at all, which is
            // what makes it a plain pad.
            if (counterHoleSide != null)
            {
                // One counter-hole parameter set carrying the side, the type (counterbore unless
                // given) and the diameter.
                var counterHole = HostObject.Create<IPCB_CounterHoleParams>();
                HostObject.Answer(counterHole, "GetDirection", counterHoleSide.Value);
                HostObject.Answer(counterHole, "GetCounterHoleType", counterHoleType);
                HostObject.Answer(counterHole, "GetDiameter", counterHoleSize);
                var counterHoles = HostObject.Create<IPCB_CounterHoleParamsList>();
                // A list of exactly one entry, and GetParams answers that single parameter set.
                HostObject.Answer(counterHoles, "GetCount", 1);
                HostObject.Answer(counterHoles, "GetParams", counterHole);
                HostObject.Answer(pad, "GetProperty_CounterHoles", counterHoles);
            }
            // Initialize runs only after every answer is scripted, so whatever it reads from the
            // host pad is already in place.
            var dataObject = new PcbPadDataObject(pad, HostObject.Create<IPcbDataObjectHelper>());
            dataObject.Initialize();
            return dataObject;
        }

        private static PcbPadViewModel ViewModel(params PcbPadDataObject[] pads)
        {
            // The three services are bare host objects with no scripted answers.
            var viewModel = new PcbPadViewModel(HostObject.Create<ILayerHelperService>(), HostObject.Create<INavigationPcbService>(), HostObject.Create<ISettingsService>());
            // DataObjects is assigned before Initialize, so initialization sees the whole
            // selection.
            viewModel.DataObjects = pads;
            viewModel.Initialize();
            return viewModel;
        }

        [Fact]
        public void AHoleSizeIsWrittenToEverySelectedPadUnlessItOutgrowsACounterHole()
        {
            var plain = Pad(300);
            // Both pads start with a 300 hole; only the second has a counter hole, a 600 top
            // counterbore.
            var counterbored = Pad(300, TCounterHoleDirection.eCounterHoleDirection_Top, 600);
            var viewModel = ViewModel(plain, counterbored);

            // 700 outgrows the 600 counterbore, so the write throws and even the plain pad keeps
            // 300: the selection is checked before any pad is written.
            Assert.Throws<ValidationException>(() => viewModel.HoleSize = 700);
            Assert.Equal(300, plain.HoleSize);

            // 500 fits under 600, so both pads take it.
            viewModel.HoleSize = 500;
            Assert.Equal(500, plain.HoleSize);
            Assert.Equal(500, counterbored.HoleSize);
        }

        /// <summary>
        /// The counter-hole rows show only where counter holes are on and the pad can have them; a
        /// counterbore shows its size and depth, a side with no feature only the feature.
        /// </summary>
        [Fact]
        public void CounterHoleRowsFollowTheOptionAndEachSidesFeature()
        {
            var pad = Pad(300, TCounterHoleDirection.eCounterHoleDirection_Top, 600);
            // The layer is scripted on the wrapped host pad after the data object exists, reached
            // through WrappedPcbObject.
            HostObject.Answer(pad.WrappedPcbObject, "GetState_V7Layer", PCB.V7_Layer.MultiLayer().Data);
            var options = DXP.GlobalVars.Client.GetInternalOptions();
            // Every internal option exists and reads true, which switches the counter-hole option
            // on.
            HostObject.Answer(options, "OptionExists", true);
            HostObject.Answer(options, "ReadBoolean", true);
            var behavior = new PadCounterholeFeatureBehavior(ViewModel(pad));

            Assert.True(behavior.GetPropertyVisible(PadPropertyNames.TopCounterHoleFeature));
            Assert.True(behavior.GetPropertyVisible("TopCounterHoleFeatureSize"));
            Assert.True(behavior.GetPropertyVisible("TopCounterHoleFeatureDepth"));
            // A counterbore shows size and depth rows but no angle row.
            Assert.False(behavior.GetPropertyVisible("TopCounterHoleFeatureAngle"));
            Assert.True(behavior.GetPropertyVisible(PadPropertyNames.BottomCounterHoleFeature));
            // The bottom side has no feature, so only its feature row shows, not its size.
            Assert.False(behavior.GetPropertyVisible("BottomCounterHoleFeatureSize"));
            Assert.True(behavior.GetPropertyVisible(PadPropertyNames.HoleSize));

            // Turning the option off after the behavior is built hides the rows at once, so the
            // behavior reads the option on each query.
            HostObject.Answer(options, "ReadBoolean", false);
            Assert.False(behavior.GetPropertyVisible(PadPropertyNames.TopCounterHoleFeature));
        }

        /// <summary>
        /// A fill whose own mask layer is being edited as a custom pad shape shows the notice that
        /// completes the edit; its command locks the shared shape again, which ends the edit.
        /// </summary>
        [Fact]
        public void AFillInCustomMaskEditShowsANoticeWhoseCommandCompletesTheEdit()
        {
            // The fill's layer and the union's active layer are both top paste, the case the
            // notice is shown for.
            var topPaste = PCB.V7_Layer.V6ToV7(TV6_Layer.eTopPaste);
            var union = HostObject.Create<IPCB_SharedUnion>();
            HostObject.Answer(union, "GetState_ActiveLayer", topPaste);
            // Counts CancelEditing calls; the notice's command must make exactly one.
            var cancels = 0;
            HostObject.Answer(union, "CancelEditing", a => { cancels++; return null; });
            var fill = HostObject.Create<IPCB_Fill>(typeof(IPCB_Primitive2));
            HostObject.Answer(fill, "GetState_ObjectID", TObjectId.eFillObject);
            HostObject.Answer(fill, "GetState_V7Layer", topPaste);
            HostObject.Answer(fill, "GetState_SharedUnion", union);
            // The board answers to IPCB_Board4 as well.
            HostObject.Answer(fill, "GetState_Board", HostObject.Create<IPCB_Board>(typeof(IPCB_Board4)));
            var viewModel = new PcbFillViewModel(HostObject.Create<INavigationPcbService>(), HostObject.Create<ISettingsService>());
            // Unlike the pads, this data object is never initialized before the summary is read.
            viewModel.DataObjects = new[] { new PcbFillDataObject(fill, HostObject.Create<IPcbDataObjectHelper>()) };

            // The notices of a selection, as the panel sums them up; a reload of the panel builds
            // its own list the same way, but reads the layer list, whose colours Mono cannot load.
            Assert.True(viewModel.IsSummarizableProperty(nameof(viewModel.NotificationMessages)));
            // Summarize returns an object; the cast gives the sequence of notices the panel shows.
            var notices = (System.Collections.Generic.IEnumerable<PanelNotificationMessage>)viewModel.Summarize(nameof(viewModel.NotificationMessages), null);
            // Exactly one notice, and running its command with no parameter calls CancelEditing on
            // the shared union once.
            Assert.Single(notices).Command.Execute(null);
            Assert.Equal(1, cancels);

            // With the top layer active, the fill's own paste layer is no longer being edited, so
            // the summary holds no notice.
            HostObject.Answer(union, "GetState_ActiveLayer", PCB.V7_Layer.V6ToV7(TV6_Layer.eTopLayer));
            Assert.Empty((System.Collections.Generic.IEnumerable<PanelNotificationMessage>)viewModel.Summarize(nameof(viewModel.NotificationMessages), null));
        }

        /// <summary>A track on a 3D-routed board hides its placement and mask rows; on a flat board it shows them.</summary>
        [Fact]
        public void ATrackOnA3DRoutedBoardHidesItsPlacementRows()
        {
            // The board answers to IPCB_Board3D, which carries Is3DRouted.
            var board = HostObject.Create<IPCB_Board>(typeof(IPCB_Board3D));
            HostObject.Answer(board, "Is3DRouted", true);
            var track = HostObject.Create<IPCB_Track>(typeof(IPCB_Primitive2));
            HostObject.Answer(track, "GetState_ObjectID", TObjectId.eTrackObject);
            HostObject.Answer(track, "GetState_Board", board);
            var viewModel = new PcbTrackViewModel(HostObject.Create<INavigationPcbService>(), HostObject.Create<ISettingsService>());
            viewModel.DataObjects = new[] { new PcbTrackDataObject(track, HostObject.Create<IPcbDataObjectHelper>()) };
            var behavior = new Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors.PcbTrackBehavior(viewModel);

            // On a 3D-routed board the placement row StartX and the mask row hide, while Width
            // stays visible.
            Assert.False(behavior.GetPropertyVisible(nameof(PcbTrackDataObject.StartX)));
            Assert.False(behavior.GetPropertyVisible("SolderMaskExpansion"));
            Assert.True(behavior.GetPropertyVisible(nameof(PcbTrackDataObject.Width)));

            // The behavior reads Is3DRouted on each query, so the flat board shows StartX again
            // without a new behavior.
            HostObject.Answer(board, "Is3DRouted", false);
            Assert.True(behavior.GetPropertyVisible(nameof(PcbTrackDataObject.StartX)));
        }

        /// <summary>Arcs on one net carry what their weakest arc carries; arcs on two nets show no current.</summary>
        [Fact]
        public void SelectedArcsOnOneNetCarryTheCurrentOfTheWeakestArc()
        {
            var net = HostObject.Create<IPCB_Net>();
            // Each arc also implements IPCB_ElectricalParameters so it can answer
            // GetState_Current, and takes its net from the argument.
            PcbArcDataObject Arc(double current, IPCB_Net arcNet)
            {
                var arc = HostObject.Create<IPCB_Arc>(typeof(IPCB_Primitive2), typeof(IPCB_ElectricalParameters));
                HostObject.Answer(arc, "GetState_ObjectID", TObjectId.eArcObject);
                HostObject.Answer(arc, "GetState_Current", current);
                HostObject.Answer(arc, "GetState_Net", arcNet);
                return new PcbArcDataObject(arc, HostObject.Create<IPcbDataObjectHelper>());
            }

            var viewModel = new PcbArcViewModel(HostObject.Create<INavigationPcbService>(), HostObject.Create<ISettingsService>());
            // On one net, 2.5 and 1.8 give the smaller, 1.8.
            viewModel.DataObjects = new[] { Arc(2.5, net), Arc(1.8, net) };
            Assert.Equal(1.8, viewModel.SelectedCurrent);

            // Two distinct net objects yield NaN rather than a current.
            viewModel.DataObjects = new[] { Arc(2.5, net), Arc(1.8, HostObject.Create<IPCB_Net>()) };
            Assert.True(double.IsNaN(viewModel.SelectedCurrent));
        }

        /// <summary>A keepout track on the net carries nothing and doesn't count.</summary>
        [Fact]
        public void AKeepoutTrackOnTheNetDoesNotCountTowardsTheSelectedCurrent()
        {
            var net = HostObject.Create<IPCB_Net>();
            // Every track built here shares the one net.
            IPCB_Track Track(double current)
            {
                var track = HostObject.Create<IPCB_Track>(typeof(IPCB_Primitive2), typeof(IPCB_ElectricalParameters));
                HostObject.Answer(track, "GetState_ObjectID", TObjectId.eTrackObject);
                HostObject.Answer(track, "GetState_Current", current);
                HostObject.Answer(track, "GetState_Net", net);
                return track;
            }

            // The keepout carries 0 and is flagged through SetState_IsKeepout on the host track
            // rather than by a scripted answer.
            var keepout = Track(0);
            ((IPCB_Primitive)keepout).SetState_IsKeepout(true);
            var tracks = new PcbTrackViewModel(HostObject.Create<INavigationPcbService>(), HostObject.Create<ISettingsService>());
            // A List is accepted as DataObjects as well as an array.
            tracks.DataObjects = new[] { Track(2.5), keepout }.Select(t => new PcbTrackDataObject(t, HostObject.Create<IPcbDataObjectHelper>())).ToList();
            // Counting the keepout would make the minimum 0; leaving it out leaves 2.5.
            Assert.Equal(2.5, tracks.SelectedCurrent);
        }
    }
}
