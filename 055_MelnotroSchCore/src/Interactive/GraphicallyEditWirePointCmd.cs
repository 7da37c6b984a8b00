/*
 * Interactive command that drags one vertex of a wire, extending the polygon point editor with the
 * line placement modes kept by WirerManager. When the last vertex is dragged, the cursor goes to a
 * vertex at index count+1, past the counted vertices, and the dragged vertex becomes a bend point
 * chosen by the 90 or 45 degree mode. ApplyToObject briefly counts that extra vertex so the base
 * class commits it. When the goal is reached in auto-wire mode, the new segment is routed either
 * by the newer router, inside a transaction that Finish stores and Cancel reverts, or by
 * WirerManager's older auto-wirer. The mode is saved to and restored from the command's JSON and
 * shown on the status bar.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using Newtonsoft.Json.Linq;
using NLog;
using rt_basic;
using Rt_Schematic;
using System.Collections.Generic;
using System.Windows.Forms;

using Sch;
using SCHInterfaces;

namespace Melnotro.Sch.Core.Interactive
{
    public class GraphicallyEditWirePointCmd : GraphicallyEditPolygonPointCmd
    {
        public GraphicallyEditWirePointCmd(ISCH_GraphicalViewInterface schView,
            IGraphicalObject handleToObject, int index)
            : base(schView, handleToObject, index)
        {
        }

        public GraphicallyEditWirePointCmd(ISCH_GraphicalViewInterface schView)
            : base(schView)
        {
        }

        /// <summary>
        /// JSON key under which the placement mode is stored as an integer.
        /// </summary>
        private const string LinePlaceMode = @"LinePlaceMode";

        /// <summary>
        /// Indexed directly by the integer value of the placement mode, so its order must follow
        /// the enum's numbering; any value of 8 or more would throw IndexOutOfRangeException.
        /// </summary>
        private static readonly string[] ModeName = {"Any Angle", "90 Degree start", "90 Degree end", "45 Degree start", "45 Degree end", "", "", "Auto Wire"};

        /// <summary>
        /// Created by the first AutoRoute call, with a transaction already begun; it stays null if
        /// the newer router never runs, and the null-conditional calls in Cancel and Finish then do
        /// nothing.
        /// </summary>
        private CommandManagerWithRouting cmdManager;

        protected override void AddCreationParams(JObject dataObject)
        {
            base.AddCreationParams(dataObject);
            var lineMode = WirerManager.GetState_PlacementMode();
            dataObject.Add(LinePlaceMode, (int) lineMode);
        }

        public override bool SetStateFromObject(JObject dataObject)
        {
            if (!base.SetStateFromObject(dataObject))
            {
                return false;
            }

            // A missing key makes the JObject indexer return null, and the ToObject call on it
            // then throws.
            var lineMode = (TLinePlaceMode) dataObject[LinePlaceMode].ToObject<int>();
            // The shared WirerManager mode and the status bar change only when the saved mode
            // differs from the current one.
            if (lineMode != WirerManager.GetState_PlacementMode())
            {
                WirerManager.SetState_PlacementMode(lineMode);
                UpdateStatusForWireMode(lineMode);
            }

            return true;
        }

        public override void Init()
        {
            base.Init();

            TLinePlaceMode ePlacementMode = WirerManager.GetState_PlacementMode();
            // The wire's auto-wire flag mirrors whether the current mode is eAutoWire.
            if (ObjectHandle is IWire wire)
            {
                wire.SetState_AutoWire(ePlacementMode == TLinePlaceMode.eAutoWire);
            }

            UpdateStatusForWireMode(ePlacementMode);
            // Closes the wire-creator log; OnGoalAchieved opens it again with BeginLog.
            SchCoreUtils.Instance.WireCreatorLogger().EndLog();
        }

        private void UpdateStatusForWireMode(TLinePlaceMode placementMode)
        {
            // For example, a mode value of 1 gives "Shift + Space to change mode : 90 Degree
            // start".
            string status = @"Shift + Space to change mode : " + ModeName[(int) placementMode];
            // The Tab hint appears only in auto-wire mode and only when PauseInteractiveProcesses
            // returns false.
            if (placementMode == TLinePlaceMode.eAutoWire && !PauseInteractiveProcesses())
            {
                status += @"      (Tab for Options)";
            }

            DXP.Utils.StatusBarSetState(2, status);
        }

        /// <summary>
        /// Returns the point unchanged, so no key adjusts the location in this command.
        /// </summary>
        protected override TLocation ProcessSpecialKeys(TLocation point)
        {
            return point;
        }

        protected override void TransformObject(TLocation location)
        {
            if (!(ObjectHandle is IWire wire))
            {
                return;
            }

            // The first vertex, or any vertex other than the last, moves straight to the cursor.
            // When the last vertex is dragged, the cursor goes to the extra vertex at
            // PointIndex+1, and PointIndex becomes a bend point between the previous vertex and
            // the cursor.
            if (PointIndex == 1 || wire.GetState_VerticesCount() != PointIndex)
            {
                wire.SetState_Vertex(PointIndex, location);
            }
            else
            {
                wire.SetState_Vertex(PointIndex + 1, location);
                TLocation previousPoint = wire.GetState_Vertex(PointIndex - 1);
                TLocation newPoint = location;
                TLocation nextPoint = wire.GetState_Vertex(PointIndex + 1);

                // A bend is computed only when the previous vertex and the cursor differ. Any
                // Angle and Auto Wire match no case, so newPoint stays at the cursor.
                if (previousPoint.X != nextPoint.X || previousPoint.Y != nextPoint.Y)
                {
                    switch (WirerManager.GetState_PlacementMode())
                    {
                        case TLinePlaceMode.eLine90Start:
                            DataModel.EngineObjects.Utils.GeometryUtils.BreakPntForLine90Start(previousPoint, nextPoint, ref newPoint);
                            break;
                        case TLinePlaceMode.eLine90End:
                            DataModel.EngineObjects.Utils.GeometryUtils.BreakPntForLine90End(previousPoint, nextPoint, ref newPoint);
                            break;
                        case TLinePlaceMode.eLine45Start:
                            DataModel.EngineObjects.Utils.GeometryUtils.BreakPntForLine45Start(previousPoint, nextPoint, ref newPoint);
                            break;
                        case TLinePlaceMode.eLine45End:
                            DataModel.EngineObjects.Utils.GeometryUtils.BreakPntForLine45End(previousPoint, nextPoint, ref newPoint);
                            break;
                    }
                }

                // If the bend lands on the previous vertex, the first segment would have zero
                // length, so the bend is moved onto the cursor and the two segments collapse into
                // one.
                if (newPoint.X == previousPoint.X && newPoint.Y == previousPoint.Y)
                {
                    newPoint = nextPoint;
                }

                wire.SetState_Vertex(PointIndex, newPoint);

                // With Alt held, the extra vertex is pulled back onto the bend, so the segment
                // from the bend to the cursor has zero length.
                if (AltDown)
                {
                    wire.SetState_Vertex(PointIndex + 1, wire.GetState_Vertex(PointIndex));
                }
            }

            // Records the raw cursor position, not the bend point.
            LastLocation = location;
        }

        protected override void GetHotSpotsOfInterest(IHotSpotArray hotSpotArray)
        {
            if (ObjectHandle is IWire wire)
            {
                hotSpotArray.Reset();
                // Follows the same vertex choice as TransformObject: the dragged vertex itself, or
                // the extra vertex at PointIndex+1 while the last vertex is being bent. With Alt
                // held the bend vertex is used, and both vertices hold the same point.
                if (AltDown || PointIndex == 1 || wire.GetState_VerticesCount() != PointIndex)
                {
                    hotSpotArray.AddSingleLocation(wire.GetState_Vertex(PointIndex));
                }
                else
                {
                    hotSpotArray.AddSingleLocation(wire.GetState_Vertex(PointIndex + 1));
                }
            }
        }

        private bool IsAutoPlacementMode()
        {
            return WirerManager.GetState_PlacementMode() == TLinePlaceMode.eAutoWire;
        }

        protected override void OnGoalAchieved()
        {
            base.OnGoalAchieved();
            SchCoreUtils.Instance.WireCreatorLogger().BeginLog();
            
            // Non-wire objects and single-vertex wires skip routing and keep the goal the base
            // call set.
            if (!(ObjectHandle is IWire wire) || wire.GetState_VerticesCount() == 1)
            {
                return;
            }

            // Routing needs the object as both IWire and ISch_Wire, and applies only in auto-wire
            // mode.
            if (!(ObjectHandle is Rt_Schematic.ISch_Wire schWire) || !IsAutoPlacementMode())
            {
                return;
            }

            // After a successful route the goal stays achieved; otherwise SetGoalAchieved(false)
            // reverses the base call.
            if (Router.RouterUtils.NewRouterEnabled() ? AutoRoute(wire) : AutoRouteOld(schWire))
            {
                return;
            }

            SetGoalAchieved(false);
        }

        private bool AutoRoute(IWire wire)
        {
            // The 'as' cast yields null if the returned manager is not a
            // CommandManagerWithRouting, and BeginTransaction would then throw
            // NullReferenceException.
            if (cmdManager == null)
            {
                cmdManager =
                    IoCProvider.Resolve<Melnotro.Sch.Interfaces.Compilation.ISchDynamicCompilatorExt>()
                        .CreateCommandManager(null, SchDocument.GetState_DocumentName(), true) as
                        CommandManagerWithRouting;
                cmdManager.BeginTransaction(TSchCommandType.eAddTemplate);
            }

            var point1 = wire.GetState_Vertex(PointIndex - 1);
            var point2 = wire.GetState_Vertex(PointIndex);
            List<Point> route;
            
            // The segment routed runs from the previous vertex to the dragged one; when a vertex
            // exists before the previous one, it is passed as an extra argument.
            if (PointIndex > 2)
            {
                var point3 = wire.GetState_Vertex(PointIndex - 2);
                route = cmdManager.CreateRouteConnection(point1, point2, wire.GetState_ObjectId(), point3);
            }
            else
            {
                route = cmdManager.CreateRouteConnection(point1, point2, wire.GetState_ObjectId());
            }

            // The route replaces the segment's endpoints. For example, PointIndex 4 and a 5-point
            // route give newCount 7, and the loop writes route[4] to vertex 7 down to route[0] at
            // vertex 3, which overwrites the previous vertex.
            var newCount = PointIndex + route.Count - 2;
            wire.SetState_VerticesCount(newCount);
            wire.SynchronizeLocationCountToInner();

            for (var i = 0; i < route.Count; i++)
            {
                var newVertex = route[route.Count - 1 - i].ToLocation();
                wire.SetState_Vertex(newCount - i, newVertex);
            }

            MergeCollinearSegments(wire);
            
            newCount = wire.GetState_VerticesCount();
            // The last vertex is copied into slot count+1, and the count is applied again
            // afterwards so that copy stays past the counted vertices, as AutoRouteOld also leaves
            // it.
            wire.SetState_Vertex(newCount + 1, wire.GetState_Vertex(newCount));
            wire.SetState_VerticesCount(newCount);

            // Always returns true; a failure can only surface as an exception.
            return true;
        }

        private bool AutoRouteOld(Rt_Schematic.ISch_Wire wire)
        {
            TLocation wireCorner1 = wire.GetState_Vertex(PointIndex - 1);
            TLocation wireCorner2 = wire.GetState_Vertex(PointIndex);

            if (WirerManager.AutoWirerExecute(wire, wireCorner1.X, wireCorner1.Y, wireCorner2.X, wireCorner2.Y))
            {
                int newCount = wire.GetState_VerticesCount();
                TLocation lastPoint = wire.GetState_Vertex(newCount);
                // On success the wire ends with the same copy of its last vertex in slot count+1
                // as AutoRoute leaves.
                wire.SetState_Vertex(newCount + 1, lastPoint);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compacts the wire in place. Vertex 1 never moves, a middle vertex is written to the next
        /// kept slot only when it is not collinear with the last kept vertex and the next one, and
        /// the final vertex always closes the list. For example, (0,0),(10,0),(20,0),(20,10)
        /// becomes (0,0),(20,0),(20,10) with a count of 3.
        /// </summary>
        private void MergeCollinearSegments(IWire wire)
        {
            int countOfVertex = wire.GetState_VerticesCount();
            if (countOfVertex < 3)
            {
                // At least two segments required
                return;
            }

            var beginPoint = wire.GetState_Vertex(1);
            var middlePoint = wire.GetState_Vertex(2);
            var endPoint = middlePoint;
            var lastIndex = 1;

            for (int i = 3; i <= countOfVertex; i++)
            {
                endPoint = wire.GetState_Vertex(i);

                if (!GeometryExtensions.AreCollinear(beginPoint, middlePoint, endPoint))
                {
                    wire.SetState_Vertex(++lastIndex, middlePoint);
                    beginPoint = middlePoint;
                }
                middlePoint = endPoint;
            }

            wire.SetState_Vertex(++lastIndex, endPoint);
            wire.SetState_VerticesCount(lastIndex);

            wire.SynchronizeLocationCountToInner();
        }

        public override void Cancel()
        {
            // Undoes the routing transaction before the base cancel runs.
            cmdManager?.RevertChanges();
            base.Cancel();
        }

        public override void Finish()
        {
            // Keeps the routing changes before the base finish runs.
            cmdManager?.StoreChanges();
            base.Finish();
        }

        protected override void Handle_EditWithDialog()
        {
            // In auto-wire mode the dialog opens the auto-wirer options, and the cursor is then
            // refreshed from the object.
            if (IsAutoPlacementMode())
            {
                WirerManager.AutoWirerOptions();
                UpdateCursorFromObject();
            }
            else
            {
                base.Handle_EditWithDialog();
            }
        }

        private void Handle_ChangeLineMode()
        {
            ChangeLineMode(false);
        }

        private void Handle_ChangeLineModeGroup()
        {
            ChangeLineMode(true);
        }

        /// <summary>
        /// When an existing wire's last vertex is being edited without Alt, the count is raised by
        /// one before the base apply if the bend and the extra vertex differ, so the extra vertex
        /// falls inside the count. Afterwards, if they still differ the count is lowered by one;
        /// otherwise the last counted vertex is copied to the slot just past it.
        /// </summary>
        protected override void ApplyToObject()
        {
            if (!ObjectIsBeingPlaced())
            {
                if (ObjectHandle is IPolygon wire && wire.GetState_VerticesCount() == PointIndex && PointIndex > 1 && !AltDown)
                {
                    if (!DataModel.EngineObjects.Utils.GeometryUtils.LocationsEqual(wire.GetState_Vertex(PointIndex), wire.GetState_Vertex(PointIndex + 1)))
                    {
                        wire.SetState_VerticesCount(wire.GetState_VerticesCount() + 1);
                    }

                    base.ApplyToObject();

                    int countOfVertex = wire.GetState_VerticesCount();
                    if (!DataModel.EngineObjects.Utils.GeometryUtils.LocationsEqual(wire.GetState_Vertex(PointIndex), wire.GetState_Vertex(PointIndex + 1)))
                    {
                        wire.SetState_VerticesCount(countOfVertex - 1);
                    }
                    else
                    {
                        wire.SetState_Vertex(countOfVertex + 1, wire.GetState_Vertex(countOfVertex));
                    }

                    return;
                }
            }

            base.ApplyToObject();
        }

        /// <summary>
        /// The auto-wire flag is cleared before the mode toggles and then set from the new mode.
        /// The replayed mouse move at the last cursor location redraws the drag in the new mode.
        /// </summary>
        private void ChangeLineMode(bool changeModeGroup)
        {
            if (ObjectHandle is IWire wire)
            {
                wire.SetState_AutoWire(false);
                if (changeModeGroup)
                {
                    WirerManager.ToggleToNextModeGroup();
                }
                else
                {
                    WirerManager.ToggleToNextMode();
                }

                TLinePlaceMode ePlacementMode = WirerManager.GetState_PlacementMode();
                wire.SetState_AutoWire(ePlacementMode == TLinePlaceMode.eAutoWire);

                UpdateStatusForWireMode(ePlacementMode);
                OnMouseMove(LastCursorLocation);
            }
        }

        protected override void InitHandlers()
        {
            base.InitHandlers();

            AddHandler(@"@PLSCH:InteractiveChangeLineMode", Handle_ChangeLineMode);
            AddHandler(@"@PLSCH:InteractiveChangeLineModeGroup", Handle_ChangeLineModeGroup);
            // The edit-with-dialog command goes through DecideEditWithDialogOrPause instead of
            // straight to the dialog.
            AddHandler(@"@PLSCH:InteractiveEditWithDialog", DecideEditWithDialogOrPause);
        }

        private void DecideEditWithDialogOrPause()
        {

            // Auto-wire mode always opens the options; in other modes the dialog opens only when
            // PauseInteractiveProcesses is false, and otherwise the running process is paused.
            if (IsAutoPlacementMode() || !PauseInteractiveProcesses())
            {
                Handle_EditWithDialog();
                return;
            }

            SchView.CmdRunner().PauseRunningProcess();
        }
    }
}
