/*
 * Checks that the new workflow's PCB property rows read from and write to host objects. Each test
 * builds host objects with HostObject.Create, fixes chosen getter replies with HostObject.Answer,
 * wraps the host objects in data objects, and builds a row view model over them. It then asserts
 * on the row's properties and on the host's own state. DXP.GlobalVars.Client is static, so each
 * test that relies on it assigns it before building anything.
 */
using Interop;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.TestPoint;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using PCBInterfaces;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbViewsNwfTests
    {
        /// <summary>
        /// Each read makes a new helper, so no two data objects share state through it.
        /// </summary>
        private static IDataObjectHelper Helper => HostObject.Create<IDataObjectHelper>();

        /// <summary>
        /// Each call returns fresh shared data, so a test that changes DisplayMode on it affects
        /// only the rows built from that instance.
        /// </summary>
        private static PcbPropertiesSharedData SharedData() =>
            new PcbPropertiesSharedData("PCB", HostObject.Create<IAnalyticsService>(), null, null, new LengthValueConverter());

        /// <summary>
        /// The via's GetState_V7Layer reports the given layer ID, and the test-point rows enable
        /// sides from it. With a top-layer and a multi-layer via, only top is enabled; with a
        /// multi-layer and a bottom-layer via, only bottom is.
        /// </summary>
        private static IPCB_Via Via(uint layerId)
        {
            var via = HostObject.Create<IPCB_Via>(typeof(IPCB_Primitive2));
            HostObject.Answer(via, "GetState_V7Layer", new Basic.TV7_Layer { ID = layerId });
            return via;
        }

        [Fact]
        public void SnapOnLayersRowSwitchesTheBoardsElectricalGridAndGuideSnapTogether()
        {
            var board = HostObject.Create<IPCB_Board2>(typeof(IPCB_Primitive2));
            var options = HostObject.Create<IPCB_CursorSnapOptions>();
            // Board and row share this options object, so what the row writes is read back from it
            // directly.
            HostObject.Answer(board, "GetState_CursorSnapOptions", options);
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            var document = new PcbBoardDataObject(board, Helper);
            document.Initialize();
            var row = new BoardSnapOnLayersViewModel(new PcbBaseDocumentDataObject[] { document });

            // A fresh options object has the electrical grid disabled, so the row starts at
            // SnapOff.
            Assert.Equal(SnapToObjectsMode.SnapOff, row.SnapToObjects);

            // CurrentLayer turns on both the electrical grid and object guide snap, and leaves
            // use-all-layers off.
            row.SnapToObjects = SnapToObjectsMode.CurrentLayer;
            Assert.True(options.GetState_ElectricalGridEnabled());
            Assert.True(options.GetState_ObjectGuideSnapEnabled());
            Assert.False(options.GetState_ElectricalGridUseAllLayers());
            Assert.Equal(SnapToObjectsMode.CurrentLayer, row.SnapToObjects);

            row.SnapToObjects = SnapToObjectsMode.AllLayers;
            Assert.Equal(SnapToObjectsMode.AllLayers, row.SnapToObjects);

            // Off clears the all-layers flag too, and a disabled grid reads as off whatever that flag says.
            row.SnapToObjects = SnapToObjectsMode.SnapOff;
            Assert.False(options.GetState_ElectricalGridEnabled());
            Assert.False(options.GetState_ObjectGuideSnapEnabled());
            Assert.False(options.GetState_ElectricalGridUseAllLayers());
            options.SetState_ElectricalGridUseAllLayers(true);
            Assert.Equal(SnapToObjectsMode.SnapOff, row.SnapToObjects);
        }

        [Fact]
        public void AssemblyTestPointRowMarksEverySelectedViaAndEnablesOnlyTheSidesTheyAllSitOn()
        {
            // The top side is the only side common to both vias, so top is enabled and bottom is
            // not.
            var hostVias = new[] { Via(Basic.TV7_Layer.eTopLayer), Via(Basic.TV7_Layer.eMultiLayer) };
            var vias = PcbViewsNwbTests.DataObjects<PcbStackObjectDataObject>(new PcbViaDataObject(), TObjectId.eViaObject, hostVias);
            var row = new AssemblyTestPointViewModel(vias, SharedData());

            Assert.True(row.IsEnabledTop);
            Assert.False(row.IsEnabledBottom);

            // Checking top writes the assembly top flag on every via in the selection. After that
            // the row reads as both defined and checked.
            row.IsCheckedTop = true;
            Assert.All(hostVias, v => Assert.True(((IPCB_Primitive)v).GetState_IsAssyTestPoint_Top()));
            Assert.True(row.IsDefinedCheckedTop);
            Assert.True(row.IsCheckedTop);

            // One via on the bottom layer takes the top side away; the multi-layer one keeps both.
            var mixed = new[] { vias[1], PcbViewsNwbTests.DataObjects<PcbStackObjectDataObject>(new PcbViaDataObject(), TObjectId.eViaObject, Via(Basic.TV7_Layer.eBottomLayer))[0] };
            // The fabrication row applies the same side rule to a multi-layer via and a
            // bottom-layer via, which leaves only bottom enabled.
            var mixedRow = new FabricationTestPointViewModel(mixed, SharedData());
            Assert.False(mixedRow.IsEnabledTop);
            Assert.True(mixedRow.IsEnabledBottom);
        }
            [Fact]
        public void DimensionSuffixRowWritesEverySelectedDimensionAndHidesForMixedUnits()
        {
            var server = HostObject.Create<RT_ClientServerInterface.IServerModule>(typeof(IPCB_ServerInterface));
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            // GetServerModuleByName returns the server only for "PCB" and null for any other name.
            HostObject.Answer(DXP.GlobalVars.Client, "GetServerModuleByName", a => (string)a[0] == "PCB" ? server : null);
            var hostDimensions = new[]
            {
                HostObject.Create<IPCB_LinearDimension>(typeof(IPCB_Dimension2), typeof(IPCB_Primitive2)),
                HostObject.Create<IPCB_LinearDimension>(typeof(IPCB_Dimension2), typeof(IPCB_Primitive2))
            };
            // The two suffixes differ (empty and "mm"), so the row starts with no defined value.
            hostDimensions[1].SetState_TextSuffix("mm");
            var dimensions = System.Array.ConvertAll(hostDimensions, h =>
            {
                var dataObject = new PcbLinearDimensionDataObject(h, Helper);
                dataObject.Initialize();
                return (PcbDimensionDataObject)dataObject;
            });
            var row = new DimensionSuffixViewModel(dimensions, SharedData());

            // Both dimensions use the same default unit, so the row is shown.
            Assert.True(row.IsVisible);
            Assert.False(row.ValueIsDefined);

            // The string, leading space included, is written to every dimension, and the suffixes
            // then agree.
            row.ValueString = " mil";
            Assert.All(hostDimensions, h => Assert.Equal(" mil", h.GetState_TextSuffix()));
            Assert.True(row.ValueIsDefined);

            // Dimensions that show different units hide the row.
            hostDimensions[1].SetState_TextDimensionUnit(TDimensionUnit.eDimensionUnitMillimeter);
            // The row picks up the unit change without an Update call.
            Assert.False(row.IsVisible);
        }
            [Fact]
        public void BoardUnitsRowSwitchesTheBoardsDisplayUnitAndRefusesAMultiSelection()
        {
            var server = HostObject.Create<RT_ClientServerInterface.IServerModule>(typeof(IPCB_ServerInterface));
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            HostObject.Answer(DXP.GlobalVars.Client, "GetServerModuleByName", a => (string)a[0] == "PCB" ? server : null);
            var board = HostObject.Create<IPCB_Board2>(typeof(IPCB_Primitive2));
            // The board starts imperial, so the row's first read is Imperial.
            board.SetState_DisplayUnit(TUnit.eImperial);
            var document = new PcbBoardDataObject(board, Helper);
            document.Initialize();
            var row = new BoardUnitsViewModel(new PcbBaseDocumentDataObject[] { document }, SharedData());

            Assert.Equal(UnitsType.Imperial, row.SelectedUnitsType);

            row.SelectedUnitsType = UnitsType.Metric;
            Assert.Equal(TUnit.eMetric, board.GetState_DisplayUnit());
            Assert.Equal(UnitsType.Metric, row.SelectedUnitsType);

            // Two data objects make the constructor throw, even when both are the same board.
            Assert.Throws<System.ArgumentException>(() => new BoardUnitsViewModel(new PcbBaseDocumentDataObject[] { document, document }, SharedData()));
        }

        // What a bound combo box reads when Update tells it that every property changed.
        private static object SelectionSeenOnRefresh<T>(PropertyViewModelBase<T> row) where T : class, IDataObject
        {
            object seen = null;
            // The handler reads SelectedItem during each PropertyChanged that Update raises, and
            // the last read wins. If Update raises nothing, null is returned.
            row.PropertyChanged += (s, e) => seen = ((ISimpleComboBoxPropertyViewModel)row).SelectedItem;
            row.Update();
            return seen;
        }

        [Fact]
        public void BoardCombosShowTheBoardsNewDesignatorModeAndPolygonNamingAfterUpdate()
        {
            var board = HostObject.Create<IPCB_Board2>(typeof(IPCB_Primitive2));
            // The rows are built while the board shows physical designators, and the board is
            // changed afterwards. The asserts therefore show that Update rereads the board rather
            // than keeping the first selection.
            board.SetState_DesignatorDisplayMode(TDesignatorDisplayMode.ePhysicalDesignators);
            var document = new PcbBoardDataObject(board, Helper);
            var designators = new BoardDesignatorDisplayViewModel(new[] { document }, SharedData());
            var naming = new BoardPolygonNamingSchemeViewModel(new[] { document }, SharedData());

            board.SetState_DesignatorDisplayMode(TDesignatorDisplayMode.eLogicalDesignators);
            board.SetState_PolygonNameTemplate(TPolygonNameTemplates.ePolygonName_NET_NAME_LXXPXXX);
            // eLogicalDesignators maps to Items[1], and the NET_NAME_LXXPXXX template maps to
            // Items[0].
            Assert.Same(designators.Items[1], SelectionSeenOnRefresh(designators));
            Assert.Same(naming.Items[0], SelectionSeenOnRefresh(naming));
        }

        [Fact]
        public void DrillTableCombosShowTheTablesNewAlignmentAndUnitsAfterUpdate()
        {
            var drillTable = HostObject.Create<IPCB_DrillTableSU>(typeof(IPCB_Primitive2));
            // Units start metric and are changed after the rows are built, so the selection after
            // Update has to come from the table.
            drillTable.SetState_PrimaryUnits(TUnit.eUnit_Metric);
            var table = new PcbDrillTableDataObject(drillTable, Helper);
            var alignment = new TableAlignmentViewModel(new[] { table }, SharedData());
            var units = new UnitsViewModel(new[] { table }, SharedData());

            drillTable.SetState_Alignment(TSmartUnionAlignmentType.eSmartUnionAlignmentType_CloseIn);
            drillTable.SetState_PrimaryUnits(TUnit.eUnit_Imperial);
            // CloseIn maps to Items[1] of the alignment row, and eUnit_Imperial to Items[1] of the
            // units row.
            Assert.Same(alignment.Items[1], SelectionSeenOnRefresh(alignment));
            Assert.Same(units.Items[1], SelectionSeenOnRefresh(units));
        }

        [Fact]
        public void DiffPairSectionNavigatesInTheNetSectionsModes()
        {
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            var sharedData = SharedData();
            // No net data objects are given, so navigation here follows only the shared data's
            // DisplayMode, which is set after construction.
            var section = new DiffPairInfoViewModel(new INetInformationDataObject[0], sharedData);

            // MultiNet and NetAndSignal allow navigation, and SingleInstanceEdit does not.
            sharedData.DisplayMode = PropertiesPanelDisplayMode.MultiNet;
            Assert.True(section.GetCanNavigate());
            sharedData.DisplayMode = PropertiesPanelDisplayMode.NetAndSignal;
            Assert.True(section.GetCanNavigate());
            sharedData.DisplayMode = PropertiesPanelDisplayMode.SingleInstanceEdit;
            Assert.False(section.GetCanNavigate());
        }
    }
}
