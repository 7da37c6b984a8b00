/*
 * Tests pad and via stack editing: the shape service's copper shape choice on a pad, the drill
 * pair row and via panel, the via fencing template pair row over several shieldings, and the
 * solder mask row over vias. Host objects record what the code under test writes into local
 * variables and lists, and each test compares those records with the choice it made.
 * BoardWithPairs gives a board whose layer stack numbers each layer by its ID and whose three
 * drill pairs are answered by index. The rows that list pairs can therefore be checked for their
 * order and for what they write back.
 */
using System.Collections.Generic;
using System.Linq;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.DrillPair;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.SolderMask;
using Melnotro.Edp.Classes.DataHelpers;
using PCBInterfaces;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    // The pad stack editor's layer rows hold WPF brushes and don't load under Mono: its shape
    // choice is tested through the shape service they write through.
    public class PcbPadViaStackTests
    {
        /// <summary>
        /// Every shape call in the shape test uses this one layer.
        /// </summary>
        private static readonly Basic.TV7_Layer Top = new Basic.TV7_Layer { ID = Basic.TV7_Layer.eTopLayer };

        /// <summary>
        /// Unlike the layer rows tests, this shared data carries a LengthValueConverter as its last
        /// argument.
        /// </summary>
        private static PcbPropertiesSharedData SharedData() =>
            new PcbPropertiesSharedData("PCB", HostObject.Create<IAnalyticsService>(), null, null, new LengthValueConverter());

        /// <summary>
        /// Each via answers the multi-layer as its V7 layer, and its other answers are set by each
        /// test.
        /// </summary>
        private static PcbViaDataObject[] Vias(int count) =>
            PcbViewsNwbTests.DataObjects(new PcbViaDataObject(), TObjectId.eViaObject, Enumerable.Range(0, count).Select(i =>
            {
                var via = HostObject.Create<IPCB_Via>(typeof(IPCB_Primitive2));
                HostObject.Answer(via, "GetState_V7Layer", new Basic.TV7_Layer { ID = Basic.TV7_Layer.eMultiLayer });
                return (IPCB_Primitive)via;
            }).ToArray());

        // A board with the drill pairs 1-4, 1-2 and 3-4, in that order.
        private static IPCB_Board2 BoardWithPairs(out IPCB_DrillLayerPair[] pairs)
        {
            var board = HostObject.Create<IPCB_Board2>();
            var stack = HostObject.Create<IPCB_LayerStack>();
            // The stack number of a layer is its ID, so a pair named "1-4" spans stack positions 1
            // to 4.
            HostObject.Answer(stack, "LayerNumberInStack", a => (int)((Basic.TV7_Layer)a[0]).ID);
            HostObject.Answer(board, "GetState_LayerStack", stack);
            pairs = new[] { ("1-4", 1u, 4u), ("1-2", 1u, 2u), ("3-4", 3u, 4u) }.Select(p =>
            {
                var pair = HostObject.Create<IPCB_DrillLayerPair>();
                HostObject.Answer(pair, "GetState_Name", p.Item1);
                HostObject.Answer(pair, "GetState_Board", board);
                HostObject.Answer(pair, "GetState_LowLayerV7", new Basic.TV7_Layer { ID = p.Item2 });
                HostObject.Answer(pair, "GetState_HighLayerV7", new Basic.TV7_Layer { ID = p.Item3 });
                return pair;
            }).ToArray();
            // An out parameter can't be used inside a lambda, so the array is captured through
            // this local.
            var all = pairs;
            HostObject.Answer(board, "GetState_DrillLayerPairsCount", pairs.Length);
            HostObject.Answer(board, "GetState_LayerPair", a => all[(int)a[0]]);
            return board;
        }

        [Fact]
        public void AChosenCopperShapeReachesThePadAndReadsBackAsTheSameChoice()
        {
            // The host also implements IPCB_CustomPadShape. Its shape and kind setters store into
            // the locals its getters read, so a value set through the service reads back.
            var host = HostObject.Create<IPCB_Pad4>(typeof(IPCB_Primitive2), typeof(IPCB_CustomPadShape));
            var shape = TShape.eShape_Unknown;
            var kind = TShapeSubKind.eNone;
            var corners = new List<TRectCorner>();
            var rectangle = HostObject.Create<IPCB_CustomShapeParameters>(typeof(IPCB_CustomShapeRectParameters));
            // Each corner the service enables is collected here, so the test can count the corners
            // that were rounded.
            HostObject.Answer(rectangle, "SetState_CornerEnabled", a => { corners.Add((TRectCorner)a[0]); return null; });
            var info = HostObject.Create<IPCB_CustomShapeInfo>();
            HostObject.Answer(info, "GetState_CustomShapeParameters", rectangle);
            HostObject.Answer(host, "GetState_CustomShapeInfo", info);
            HostObject.Answer(host, "SetState_StackShapeOnLayer", a => shape = (TShape)a[1]);
            HostObject.Answer(host, "GetState_StackShapeOnLayer", a => shape);
            HostObject.Answer(host, "SetProperty_CustomShapeKind", a => kind = (TShapeSubKind)a[1]);
            HostObject.Answer(host, "GetProperty_CustomShapeKind", a => kind);
            var pad = PcbViewsNwbTests.DataObjects(new PcbPadDataObject(), TObjectId.ePadObject, host)[0];
            var shapes = new ShapeService();

            // A donut is a sub kind, so it is stored as the eCustom stack shape with the donut
            // kind, and no corner is touched.
            shapes.SetCopperShapeId(pad, new ShapeId(TShapeSubKind.eSubKindDonut, typeof(TShapeSubKind)), Top);
            Assert.Equal(TShape.eCustom, shape);
            Assert.Equal(TShapeSubKind.eSubKindDonut, kind);
            Assert.Equal(new ShapeId(TShapeSubKind.eSubKindDonut, typeof(TShapeSubKind)), shapes.GetCopperShapeId(pad, Top));
            Assert.Empty(corners);

            // A rounded rectangle is a plain stack shape with every corner rounded.
            shapes.SetCopperShapeId(pad, new ShapeId(TShape.eRoundRectangular, typeof(TShape)), Top);
            Assert.Equal(TShape.eRoundRectangular, shape);
            Assert.Equal(TShapeSubKind.eNone, kind);
            // After the rounded rectangle the kind is back to eNone, and four distinct corners
            // were enabled.
            Assert.Equal(4, corners.Distinct().Count());

            // A hole type is not a copper shape, so the service throws rather than writing it.
            Assert.Throws<System.ArgumentException>(() => shapes.SetCopperShapeId(pad, new ShapeId(TExtendedHoleType.eExtendedHoleSlot, typeof(TExtendedHoleType)), Top));
        }

        [Fact]
        public void DrillPairRowListsTheBoardsPairsAndMovesEverySelectedViaToTheChosenOne()
        {
            var board = BoardWithPairs(out var pairs);
            // The board answers pairs[0], "1-4", for any pair lookup, and the row shows this as
            // the vias' current pair.
            HostObject.Answer(board, "GetState_LayerPairByPairEx", pairs[0]);
            var vias = Vias(2);
            var written = new List<(uint, uint)>();
            foreach (var via in vias)
            {
                uint low = 0;
                // The low layer is kept until the high layer is set. Each written entry therefore
                // pairs them and relies on the low layer being set first for that via.
                HostObject.Answer(via.WrappedPcbObject, "SetState_LowLayer", a => low = ((Basic.TV7_Layer)a[0]).ID);
                HostObject.Answer(via.WrappedPcbObject, "SetState_HighLayer", a => { written.Add((low, ((Basic.TV7_Layer)a[0]).ID)); return null; });
                HostObject.Answer(via.WrappedPcbObject, "GetState_Board", board);
                via.Initialize();
            }

            var row = new DrillPairViewModel(vias, new PcbHelperService(), SharedData());

            // The row's order differs from the board's order of 1-4, 1-2, 3-4, so the row does not
            // keep the board order.
            Assert.Equal(new[] { "1-2", "1-4", "3-4" }, row.Items.Select(i => i.ToString()).ToArray());
            Assert.Equal("1-4", row.SelectedItem.ToString());
            Assert.True(row.SelectedItemIsDefined);

            // After that ordering, Items[2] is 3-4, which is pairs[2], and both vias get low 3 and
            // high 4.
            row.SelectedItem = row.Items[2];
            Assert.Equal(new[] { (3u, 4u), (3u, 4u) }, written.ToArray());
            Assert.Same(pairs[2], ((DrillPairItemViewModel)row.SelectedItem).Model);

            // A drill pair chosen on the via panel reaches every selected via too.
            written.Clear();
            // Setting DrillPair on the via panel, wrapped around pairs[0], must write 1-4 to every
            // via in DataObjects.
            new Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.PcbViaViewModel(new PcbHelperService(), HostObject.Create<INavigationPcbService>(), HostObject.Create<ISettingsService>()) { DataObjects = vias }
                .DrillPair = new PcbDrillPairInterfaceWrapper(pairs[0]);
            Assert.Equal(new[] { (1u, 4u), (1u, 4u) }, written.ToArray());
        }

        [Fact]
        public void ViaFencingLayerPairsRowListsTheBoardsPairsAndGivesEveryShieldingTheCheckedOnes()
        {
            var board = BoardWithPairs(out var pairs);
            // held gets one template pair list per shielding, so writes to every shielding can be
            // checked.
            var held = new List<List<IPCB_DrillLayerPair>>();
            // The factory calls the constructor that takes the shielding; Mono's binder doesn't see a
            // stand-in host object as both a primitive and a shielding, so it is called here.
            PcbViewsNwbTests.DataObjects(new PcbViaShieldingDataObject(), TObjectId.eNoObject);
            // The shielding named "3-4" starts holding pairs[2] and the one named "1-2" starts
            // holding pairs[1].
            var shieldings = new[] { "3-4", "1-2" }.Select(name =>
            {
                var host = HostObject.Create<IPCB_ViaShieldingSU2>(typeof(IPCB_Primitive2));
                HostObject.Answer(host, "GetState_Board", board);
                // The host's options keep the pairs whose layers were added, as the board has them.
                var list = pairs.Where(p => p.GetState_Name() == name).ToList();
                held.Add(list);
                var options = HostObject.Create<IPCB_ViaShieldingOptions2>();
                // The added pair is the board pair whose low and high layer IDs match the
                // arguments. The list therefore shows exactly the pairs the row wrote.
                HostObject.Answer(options, "AddNewTemplateLayerPair", a => { list.Add(pairs.Single(p => p.GetState_LowLayerV7().ID == ((Basic.TV7_Layer)a[0]).ID && p.GetState_HighLayerV7().ID == ((Basic.TV7_Layer)a[1]).ID)); return null; });
                HostObject.Answer(options, "GetState_TemplateLayerPairByIndex", a => list[(int)a[0]]);
                HostObject.Answer(options, "ClearTemplateLayerPairs", a => { list.Clear(); return null; });
                HostObject.Answer(options, "GetState_TemplateLayerPairsCount", a => list.Count);
                HostObject.Answer(host, "GetState_Options", options);
                var shielding = new PcbViaShieldingDataObject(host, HostObject.Create<IPcbDataObjectHelper>());
                shielding.Initialize();
                return shielding;
            }).ToArray();

            var row = new ViaFencingTemplateLayerPairsViewModel(shieldings, new PcbHelperService(), SharedData());

            // The first shielding's pairs are checked; the second holds others.
            Assert.Equal(new[] { "1-2", "1-4", "3-4" }, row.Items.Select(i => i.Name).ToArray());
            Assert.Equal(new[] { false, false, true }, row.Items.Select(i => i.IsSelected).ToArray());
            // The two shieldings hold different pairs, so the selected items are not defined.
            Assert.False(row.SelectedItemsAreDefined);

            row.Items[0].IsSelected = true;
            // Checking 1-2 writes the whole checked set to every shielding, including the one that
            // held only 1-2. The text joins the names with ", ".
            Assert.All(held, list => Assert.Equal(new[] { "1-2", "3-4" }, list.Select(p => p.GetState_Name()).ToArray()));
            Assert.Equal("1-2, 3-4", row.SelectedItemsText);
            Assert.True(row.SelectedItemsAreDefined);

            row.Items[2].IsSelected = false;
            // Options answer only Clear and Add, so leaving each shielding with pairs[1] alone
            // shows the row clears the list and adds back the checked pairs.
            Assert.All(held, list => Assert.Same(pairs[1], Assert.Single(list)));
        }

        [Fact]
        public void SolderMaskRowSwitchesEverySelectedViaToManualAndThenTentsItsTop()
        {
            var vias = Vias(2);
            foreach (var via in vias)
                ((IPCB_Primitive2)via.WrappedPcbObject).SetState_SolderMaskExpansionMode(TMaskExpansionMode.eMaskExpansionMode_Rule);
            var row = new SolderMaskViewModel(vias, new LengthValueConverter(), SharedData());

            // The row's rule mode is the mode the via reports.
            Assert.Same(row.SolderMaskModes[0], row.SelectedMaskMode);
            // Top tenting can't be edited while the mode is rule.
            Assert.False(row.StackObjectSolderMaskViewModel.IsTentingTopEnabled);

            // Mode index 1 is the one the following assertion reads as manual. Choosing it
            // switches every via and makes top tenting editable.
            row.SelectedMaskMode = row.SolderMaskModes[1];
            Assert.All(vias, v => Assert.Equal(TMaskExpansionMode.eMaskExpansionMode_Manual, ((IPCB_Primitive2)v.WrappedPcbObject).GetState_SolderMaskExpansionMode()));
            var content = row.StackObjectSolderMaskViewModel;
            Assert.True(content.IsTentingTopEnabled);

            // Setting top tenting through the content reaches every selected via, not only the
            // first.
            content.IsTentingTop = true;
            Assert.All(vias, v => Assert.True(((IPCB_Primitive)v.WrappedPcbObject).GetState_IsTenting_Top()));
            Assert.True(content.IsTentingTop);
        }
    }
}
