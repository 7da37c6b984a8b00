/*
 * Checks how PCB data objects read the state of host boards, text, dimensions, drill tables,
 * components, bodies, regions and board outlines, and how they write edits back. Edits must be
 * wrapped in the host's modify or update calls where the tests expect them, and a redraw must be
 * forced where the tests count one. Wrappers must also follow the collections that create them.
 * Host objects answer calls through HostObject, and Helper gives each data object its own new
 * IDataObjectHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using PCBInterfaces;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbDocumentDataModelTests
    {
        /// <summary>
        /// An expression-bodied property, so every use creates a new helper and no two data objects
        /// share one.
        /// </summary>
        private static IDataObjectHelper Helper => HostObject.Create<IDataObjectHelper>();

        [Fact]
        public void BoardSheetIsReadFromTheBoardAndAnEditRunsInsideOneModifyBracket()
        {
            var board = HostObject.Create<IPCB_Board2>(typeof(IPCB_Primitive2));
            var sheet = HostObject.Create<IPCB_Sheet>();
            sheet.SetState_SheetX(500);
            HostObject.Answer(board, "GetState_PCBSheet", sheet);
            // Counts BeginModify and EndModify calls so the test can show the edit is wrapped
            // exactly once.
            var begun = 0;
            var ended = 0;
            HostObject.Answer(board, "BeginModify", a => { begun++; return null; });
            // The check inside EndModify shows the new SheetX is already on the sheet when the
            // bracket closes, so the write happens between begin and end.
            HostObject.Answer(board, "EndModify", a => { ended++; Assert.Equal(700, sheet.GetState_SheetX()); return null; });

            // A client is set on DXP.GlobalVars before the data object is built and initialized.
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            var document = new PcbBoardDataObject(board, Helper);
            document.Initialize();
            Assert.Equal(500, document.PcbSheet.SheetX);

            document.PcbSheet.SheetX = 700;

            Assert.Equal(700, sheet.GetState_SheetX());
            Assert.Equal(1, begun);
            Assert.Equal(1, ended);
        }

        [Fact]
        public void SnappingEntityIsSwitchedOnAndOffInTheBoardsSnapOptions()
        {
            var board = HostObject.Create<IPCB_Board2>(typeof(IPCB_Primitive2));
            var options = HostObject.Create<IPCB_CursorSnapOptions>();
            // The board starts with only Grid snapping enabled.
            options.SetState_SnappingEntitySet(new TSnappingEntitySet(new[] { TSnappingEntity.Grid }));
            HostObject.Answer(board, "GetState_CursorSnapOptions", options);

            var snapOptions = new PcbBoardDataObject(board, Helper).CursorSnapOptions;
            snapOptions.SetSnappingEntityEnabled(TSnappingEntity.Guides, true);
            // Enabling Guides a second time must still leave a single Guides in the set.
            snapOptions.SetSnappingEntityEnabled(TSnappingEntity.Guides, true);
            // The values are sorted before joining, so the check does not depend on the order
            // GetValues returns them in.
            Assert.Equal("Grid,Guides", string.Join(",", options.GetState_SnappingEntitySet().GetValues().OrderBy(e => e)));

            // Disabling Grid removes it from the set and keeps Guides.
            snapOptions.SetSnappingEntityEnabled(TSnappingEntity.Grid, false);
            Assert.Equal("Guides", string.Join(",", options.GetState_SnappingEntitySet().GetValues()));
            Assert.False(snapOptions.GetSnappingEntityEnabled(TSnappingEntity.Grid));
        }

        [Fact]
        public void TextWithALineBreakIsWrittenBackAndSwitchesMultilineOn()
        {
            var text = HostObject.Create<IPCB_Text3>(typeof(IPCB_Primitive2));
            var dataObject = new PcbTextDataObject(text, Helper);

            dataObject.Text = "one line";
            Assert.Equal("one line", text.GetState_Text());
            Assert.False(text.GetState_Multiline());

            // Text containing a line break turns Multiline on, while the single-line text above
            // left it off.
            dataObject.Text = "first" + Environment.NewLine + "second";
            Assert.Equal("first" + Environment.NewLine + "second", text.GetState_Text());
            Assert.True(text.GetState_Multiline());
        }

        [Fact]
        public void DimensionPrefixIsWrittenBackAndTheDimensionIsForcedToRedraw()
        {
            var dimension = HostObject.Create<IPCB_LinearDimension>(typeof(IPCB_Dimension2), typeof(IPCB_Primitive2));
            dimension.SetState_TextPrefix("L=");
            var forced = 0;
            // Counts forced changes so the test can show one redraw for the prefix edit.
            HostObject.Answer(dimension, "State_ForceChange", a => { forced++; return null; });

            var dataObject = new PcbLinearDimensionDataObject(dimension, Helper);
            Assert.Equal("L=", dataObject.TextPrefix);

            dataObject.TextPrefix = "W=";
            Assert.Equal("W=", dimension.GetState_TextPrefix());
            Assert.Equal(1, forced);
        }

        [Fact]
        public void DrillTablePrecisionIsOfferedAsAWrapperAndWrittenBack()
        {
            var drillTable = HostObject.Create<IPCB_DrillTableSU>(typeof(IPCB_Primitive2));
            drillTable.SetState_ImperialPrec(3);

            var dataObject = new PcbDrillTableDataObject(drillTable, Helper);
            // ImperialPrec wraps the host's precision, and its WrappedObject holds the raw value
            // 3.
            Assert.Equal(3, dataObject.ImperialPrec.WrappedObject);

            // PrecisionWrapper takes a value and its display text, and only the value 4 ends up on
            // the drill table.
            dataObject.ImperialPrec = new PrecisionWrapper(4, "4");
            Assert.Equal(4, drillTable.GetState_ImperialPrec());
        }

        [Fact]
        public void ReloadedDrillTableColumnsLeaveTheOldColumnWrappersDeafToAUnitChange()
        {
            var drillTable = HostObject.Create<IPCB_DrillTableSU>(typeof(IPCB_Primitive2));
            var column = HostObject.Create<IPCB_DrillTableColumn>();
            // A count of one and an assigned column give the columns collection a single item to
            // wrap.
            HostObject.Answer(column, "ColumnAssigned", true);
            HostObject.Answer(drillTable.GetState_Columns(), "GetState_Count", 1);
            HostObject.Answer(drillTable.GetState_Columns(), "GetState_Item", column);
            var dataObject = new PcbDrillTableDataObject(drillTable, Helper);
            dataObject.Columns.Reload();
            // Keeps the wrapper made by the first Reload; the second Reload puts a new wrapper in
            // its place.
            var old = dataObject.Columns.Items[0];
            dataObject.Columns.Reload();
            var notified = new List<object>();
            old.PropertyChanged += (sender, e) => notified.Add(sender);
            dataObject.Columns.Items[0].PropertyChanged += (sender, e) => notified.Add(sender);

            // Switching to imperial units must notify only the current column wrapper; the old
            // wrapper would also appear in notified if it were still listening.
            dataObject.ActualizeMeasurementSystem(MeasurementSystem.Imperial);

            Assert.Equal(new object[] { dataObject.Columns.Items[0] }, notified);
        }

        [Fact]
        public void AComponentOnABoardOfNoProjectIsNoReusableComponent()
        {
            var component = HostObject.Create<IPCB_Component>(typeof(IPCB_Primitive2));
            // Nothing links the component to a project, and in that case both reusable flags must
            // read false.
            var dataObject = new PcbComponentDataObject(component, HostObject.Create<Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts.IPcbDataObjectHelper>());

            Assert.False(dataObject.IsReusableComponent);
            Assert.False(dataObject.IsLinkedToReusableBlock);
        }

        [Fact]
        public void BodyHeightIsReadFromTheComponentBodyAndWrittenBack()
        {
            var body = HostObject.Create<IPCB_ComponentBody>(typeof(IPCB_Primitive2));
            // The height is set through SetOverallHeight, the same call the data object reads
            // from.
            body.SetOverallHeight(100);

            var dataObject = new Pcb3DBodyDataObject(body, Helper);
            Assert.Equal(100, dataObject.OverallHeight);

            dataObject.OverallHeight = 250;
            Assert.Equal(250, body.GetOverallHeight());
        }

        [Fact]
        public void ARoutingProcessBecomesItsDataObjectAndATypedWidthMakesTheWidthModeUserDefined()
        {
            var process = HostObject.Create<IPCB_InteractiveRoutingProcess>(typeof(RT_InteractiveProcess.IInteractiveProcess));
            HostObject.Answer(process, "GetState_ProcessId", 1);
            var updates = 0;
            HostObject.Answer(process, "EndUpdate", a => { updates++; return null; });
            TRoutingWidthMode? mode = null;
            HostObject.Answer(process, "SetState_RoutingWidthMode", a => { mode = (TRoutingWidthMode)a[0]; return null; });

            var pluginContainer = HostObject.Create<IDependencyContainer>();
            // The plugin container offers both a routing and a line routing process data object,
            // and the factory must return the plain routing one for this process.
            HostObject.Answer(pluginContainer, "ResolveAll", new IDataObject[] { new PcbRoutingInteractiveProcessDataObject(), new PcbLineRoutingInteractiveProcessDataObject() });
            var factory = new Melnotro.Designer.InteractiveProperties.Providers.PCB.PcbDataObjectFactory(pluginContainer, HostObject.Create<Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts.IPcbDataObjectHelper>());

            var dataObject = Assert.IsType<PcbRoutingInteractiveProcessDataObject>(factory.CreateDataObjectFromExternalProcess(process));
            // Typing a width writes it to the process, sets the width mode to wmUserDefined, and
            // ends exactly one update.
            dataObject.Width = 80;

            Assert.Equal(80, process.GetState_Width());
            Assert.Equal(TRoutingWidthMode.wmUserDefined, mode);
            Assert.Equal(1, updates);
        }

        /// <summary>
        /// The snap points of a region whose points are held in a list, as the host keeps them, on a
        /// board with its origin at 1000, 2000.
        /// </summary>
        private static PcbSnapPointsWrapper SnapPointsOfARegion(List<TCoordPoint> points)
        {
            var region = HostObject.Create<IPCB_Region2>(typeof(IPCB_Primitive2));
            // Snap point calls act on the list, so adds, moves and deletes made by the wrapper can
            // be read back from it.
            HostObject.Answer(region, "GetState_SnapCount", a => points.Count);
            HostObject.Answer(region, "GetState_SnapPoint", a => points[(int)a[0]]);
            HostObject.Answer(region, "SetState_SnapPoint", a => { points[(int)a[0]] = (TCoordPoint)a[1]; return null; });
            HostObject.Answer(region, "AddSnapPoint", a => { points.Add((TCoordPoint)a[0]); return null; });
            HostObject.Answer(region, "DeleteSnapPoint", a => { points.RemoveAt((int)a[0]); return null; });
            var board = HostObject.Create<IPCB_Board>();
            // The board origin is at 1000, 2000, and shown coordinates are measured from it.
            HostObject.Answer(board, "GetState_XOrigin", 1000);
            HostObject.Answer(board, "GetState_YOrigin", 2000);
            HostObject.Answer(region, "GetState_Board", board);
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            var dataObject = new PcbRegionDataObject(region, Helper);
            dataObject.Initialize();
            // Reload fills Items from the region's snap points.
            dataObject.SnapPoints.Reload();
            return dataObject.SnapPoints;
        }

        [Fact]
        public void AveragedSnapPointsOfARegionBecomeOnePointAtTheirMean()
        {
            var points = new List<TCoordPoint> { new TCoordPoint { x = 1100, y = 2000 }, new TCoordPoint { x = 1300, y = 2040 }, new TCoordPoint { x = 1900, y = 2900 } };
            var snapPoints = SnapPointsOfARegion(points);

            // Averages the first two points: x is (1100+1300)/2 = 1200 and y is (2000+2040)/2 =
            // 2020.
            snapPoints.Average(snapPoints.Items.Take(2).ToArray());

            // Both averaged points are removed and their mean is added after the point that was
            // left, giving 1900,2900 then 1200,2020.
            Assert.Equal(new[] { (1900, 2900), (1200, 2020) }, points.Select(p => (p.x, p.y)));
            Assert.Equal(2, snapPoints.Items.Count);
        }

        [Fact]
        public void ARelativeSnapPointEntryMovesTheShownCoordinateFromTheBoardOrigin()
        {
            var points = new List<TCoordPoint> { new TCoordPoint { x = 1500, y = 2500 } };
            var snapPoint = SnapPointsOfARegion(points).Items[0];
            // The shown X is the stored 1500 less the origin 1000, which is 500.
            Assert.Equal(500, (int)snapPoint.X);

            var converter = new SpecialSymbolConverter(true);
            // The !+100 and !-100 entries move from the current values: X becomes 1500+100 = 1600
            // and Y becomes 2500-100 = 2400 on the host, and the shown X becomes 1600-1000 = 600.
            snapPoint.X = new SmartNumericValue<int>("!+100", 0, converter);
            snapPoint.Y = new SmartNumericValue<int>("!-100", 0, converter);

            Assert.Equal((1600, 2400), (points[0].x, points[0].y));
            Assert.Equal(600, (int)snapPoint.X);
        }

        [Fact]
        public void SelectedBendOfTheOutlineIsReadAndItsAngleWrittenBack()
        {
            var outline = HostObject.Create<IPCB_BoardOutline>(typeof(IPCB_Primitive2));
            var bend = HostObject.Create<IPCB_BendingLine>();
            bend.SetState_Angle(45);
            // The bend is the outline's selected bending line, and its angle of 45 is what
            // BendAngle must read.
            HostObject.Answer(outline, "GetState_SelectedBendingLine", bend);

            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            var dataObject = new PcbBendDataObject(outline, Helper);
            dataObject.Initialize();
            Assert.Equal(45, dataObject.BendAngle);

            dataObject.BendAngle = 90;
            Assert.Equal(90, bend.GetState_Angle());
        }

        /// <summary>A panel filter built while the filter is wholly unchecked shows every object unchecked and keeps each object's own setting for the grayed-out state.</summary>
        [Fact]
        public void ASelectionFilterBuiltWhollyUncheckedKeepsEachObjectsGrayedOutSetting()
        {
            var settings = new Dictionary<int, bool> { [1] = true, [2] = false };
            var storage = HostObject.Create<RT_ThreeStatesSettingStorage.IUserThreeStatesSettingStorage>();
            // The storage reports Ts_Unchecked while the wrapper is built.
            HostObject.Answer(storage, "GetCurrentState", RT_ThreeStatesSettingStorage.TThreeStatesSetting.Ts_Unchecked);
            // Only SetSettingValue is answered, and it writes to the dictionary, so the asserts
            // show whether object 1 kept true and object 2 kept false.
            HostObject.Answer(storage, "SetSettingValue", a => settings[(int)a[0]] = (bool)a[1]);
            var objects = settings.Keys.Select(id =>
            {
                var selectionObject = HostObject.Create<IPCB_SelectionObject>();
                HostObject.Answer(selectionObject, "GetState_SelectionObjectId", id);
                // Both objects are enabled on the host, yet every wrapped item must still show as
                // unchecked.
                selectionObject.SetState_Enabled(true);
                return selectionObject;
            }).ToArray();
            var filter = HostObject.Create<IPCB_SelectionFilter>();
            HostObject.Answer(filter, "GetState_ThreeStatesSettings", storage);
            HostObject.Answer(filter, "GetState_SelectionObjectsCount", objects.Length);
            HostObject.Answer(filter, "GetState_SelectionObjects", a => objects[(int)a[0]]);

            var wrapper = new PcbSelectionFilter(filter, false);

            Assert.True(settings[1]);
            Assert.False(settings[2]);
            Assert.All(wrapper.SelectionObjects, item => Assert.False(item.Checked));
        }
    }
}
