/*
 * Tests the region kind and designator property rows of the PCB properties panel, using host
 * objects built through HostObject. The helpers build shared data for a document kind and wrap
 * host regions, pads and a polygon pour into data objects through PcbViewsNwbTests.DataObjects.
 * Each test builds a row over those objects and reads its list and current choice. It then sets a
 * value and checks that every wrapped object took it. The designator tests also set the shared
 * lock flags and the boards the pads answer with, so the row's read-only state and its smart edit
 * call can be checked.
 */
using System.Linq;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.RegionKind;
using PCBInterfaces;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    // The layer and restricted-layer rows list LayerItemViewModel, whose brush is WPF's and doesn't
    // load under Mono; the region kind and designator rows are tested here.
    public class PcbLayerRowsViewModelTests
    {
        /// <summary>
        /// The document kind defaults to "PCB", which gives the board list of region kinds; one
        /// test passes "PCBLIB" instead. Only the analytics service is supplied, and the other
        /// three arguments are null.
        /// </summary>
        private static PcbPropertiesSharedData SharedData(string documentKind = "PCB") =>
            new PcbPropertiesSharedData(documentKind, HostObject.Create<IAnalyticsService>(), null, null, null);

        /// <summary>
        /// Each kind becomes one host region whose kind is set before it is wrapped, so the data
        /// objects come back in the order the kinds were given.
        /// </summary>
        private static PcbRegionDataObject[] Regions(params TRegionKind[] kinds) =>
            PcbViewsNwbTests.DataObjects(new PcbRegionDataObject(), TObjectId.eRegionObject, kinds.Select(kind =>
            {
                var region = HostObject.Create<IPCB_Region2>(typeof(IPCB_Primitive2));
                region.SetState_Kind(kind);
                return (IPCB_Primitive)region;
            }).ToArray());

        /// <summary>
        /// Each name becomes one host pad named before it is wrapped, so pads[0] is always the
        /// first name passed.
        /// </summary>
        private static PcbPadDataObject[] Pads(params string[] names) =>
            PcbViewsNwbTests.DataObjects(new PcbPadDataObject(), TObjectId.ePadObject, names.Select(name =>
            {
                var pad = HostObject.Create<IPCB_Pad4>(typeof(IPCB_Primitive2));
                pad.SetState_Name(name);
                return (IPCB_Primitive)pad;
            }).ToArray());

        /// <summary>
        /// The pour is created with no name set; the designator test reads its Name and
        /// AutoGenerateName only after the row writes to it.
        /// </summary>
        private static PcbPolygonPourDataObject Pour() =>
            PcbViewsNwbTests.DataObjects(new PcbPolygonPourDataObject(), TObjectId.ePolyObject, HostObject.Create<IPCB_Polygon2>(typeof(IPCB_Primitive2)))[0];

        /// <summary>
        /// Row items are typed as object, so this cast throws if an item is not a
        /// RegionKindItemViewModel.
        /// </summary>
        private static TRegionKind Kind(object item) => ((RegionKindItemViewModel)item).RegionKind;

        [Fact]
        public void RegionKindRowWritesTheChosenKindToEverySelectedRegion()
        {
            var regions = Regions(TRegionKind.eRegionKind_Copper, TRegionKind.eRegionKind_Cutout);
            var row = new RegionKindViewModel(regions, SharedData());

            // Mixed kinds leave the choice empty; a board offers no cavity.
            Assert.False(row.SelectedItemIsDefined);
            Assert.Null(row.SelectedItem);
            // The board list holds exactly copper, cutout and board cutout in this order, so index
            // 2 used below is the board cutout.
            Assert.Equal(new[] { TRegionKind.eRegionKind_Copper, TRegionKind.eRegionKind_Cutout, TRegionKind.eRegionKind_BoardCutout }, row.Items.Select(Kind).ToArray());

            row.SelectedItem = row.Items[2];

            // Every region is checked, not just the first, because the row must write the chosen
            // kind to the whole selection.
            Assert.All(regions, r => Assert.Equal(TRegionKind.eRegionKind_BoardCutout, r.Kind));
            Assert.True(row.SelectedItemIsDefined);
            Assert.Same(row.Items[2], row.SelectedItem);
        }

        [Fact]
        public void RegionKindRowOffersCavityOnlyInALibraryAndHidesWhileAPadMaskIsEdited()
        {
            var cavity = Regions(TRegionKind.eRegionKind_Cavity);
            // With "PCBLIB" the list includes the cavity, so the single cavity region shows up as
            // the selected item.
            var libraryRow = new RegionKindViewModel(cavity, SharedData("PCBLIB"));
            Assert.Equal(TRegionKind.eRegionKind_Cavity, Kind(libraryRow.SelectedItem));
            Assert.True(libraryRow.IsVisible);

            // On a board the same cavity is defined, but no item of the board list stands for it.
            var boardRow = new RegionKindViewModel(cavity, SharedData());
            Assert.True(boardRow.SelectedItemIsDefined);
            Assert.Null(boardRow.SelectedItem);

            // The union reports bottom paste, converted from its V6 id to a V7 layer, as the
            // active layer. The first region answers with that union, which alone is enough to
            // hide the row.
            var union = HostObject.Create<IPCB_SharedUnion>();
            HostObject.Answer(union, "GetState_ActiveLayer", PCB.V7_Layer.V6ToV7(TV6_Layer.eBottomPaste));
            HostObject.Answer(cavity[0].WrappedPcbObject, "GetState_SharedUnion", union);
            Assert.False(boardRow.IsVisible);
        }

        [Fact]
        public void DesignatorRowNamesEveryPadAndHandsAPoursNameBackToAutoNamingWhenCleared()
        {
            var pads = Pads("1", "2");
            var padRow = new DesignatorViewModel(pads, SharedData());
            // A selection of pads only gets the "PadDesignator" automation id, while adding a pour
            // below gives "Name". Since the two pads are named "1" and "2", the value starts
            // undefined.
            Assert.Equal("PadDesignator", padRow.PropAutomationId);
            Assert.False(padRow.ValueIsDefined);

            padRow.ValueString = "A1";
            Assert.All(pads, p => Assert.Equal("A1", p.Name));
            Assert.True(padRow.ValueIsDefined);

            var pour = Pour();
            var mixedRow = new DesignatorViewModel(new INamedObject[] { pads[0], pour }, SharedData());
            Assert.Equal("Name", mixedRow.PropAutomationId);

            // Giving the pour a name turns its automatic naming off. Clearing the value turns it
            // back on, and the pad in the same row is given the empty name rather than being left
            // as "A1".
            mixedRow.ValueString = "GND";
            Assert.False(pour.AutoGenerateName);
            Assert.Equal("GND", pour.Name);
            mixedRow.ValueString = string.Empty;
            Assert.True(pour.AutoGenerateName);
            Assert.Equal(string.Empty, pads[0].Name);
        }

        [Fact]
        public void DesignatorRowIsLockedByAComponentAlwaysAndByAReuseBlockOnlyForAPour()
        {
            var pads = Pads("1");
            var sharedData = SharedData();
            // A reuse block lock leaves a pads-only row editable but makes a row that includes a
            // pour read-only. A component lock, set next, makes even the pads-only row read-only.
            sharedData.IsLockPrimitiveByReuseBlock = true;
            Assert.False(new DesignatorViewModel(pads, sharedData).IsReadOnly);
            Assert.True(new DesignatorViewModel(new INamedObject[] { pads[0], Pour() }, sharedData).IsReadOnly);

            sharedData.IsLockPrimitiveByReuseBlock = false;
            sharedData.IsLockPrimitiveByComponent = true;
            Assert.True(new DesignatorViewModel(pads, sharedData).IsReadOnly);
        }

        [Fact]
        public void DesignatorSmartEditOpensOnceForTheSelectionWithEachBoardOnce()
        {
            var pads = Pads("R1", "R2", "R3");
            var boards = new[] { HostObject.Create<IPCB_BoardEx>(), HostObject.Create<IPCB_BoardEx>() };
            object[] smartEdit = null;
            var calls = 0;
            foreach (var board in boards)
            {
                var expressions = HostObject.Create<IPCB_ExpressionManager>();
                // Each board's expression manager counts ShowSmartEdit calls and keeps the last
                // arguments, so a call through either board shows up.
                HostObject.Answer(expressions, "ShowSmartEdit", args => { calls++; return smartEdit = args; });
                HostObject.Answer(board, "GetExpressionManager", expressions);
            }
            // R1 and R2 answer with the first board and R3 with the second. Each pad is
            // initialized only after its board answer is in place.
            for (var i = 0; i < pads.Length; i++)
            {
                HostObject.Answer(pads[i].WrappedPcbObject, "GetState_Board", boards[i == 2 ? 1 : 0]);
                pads[i].Initialize();
            }
            var row = new DesignatorViewModel(pads, SharedData());
            Assert.True(row.IsBtnVisible);

            row.ActionCommand.Execute(null);

            // A single call covers all three pads. Its arguments are the first pad's name, the
            // designator kind attribute as an int, and a board collection of two, which shows each
            // board was counted once even though two pads share one.
            Assert.Equal(1, calls);
            Assert.Equal("R1", smartEdit[0]);
            Assert.Equal((int)xPCBTypes.TPrimitiveAttribute.eDesignatorKind, smartEdit[1]);
            Assert.Equal(2, ((IPCB_BoardCollection)smartEdit[2]).GetCount());
        }
    }
}
