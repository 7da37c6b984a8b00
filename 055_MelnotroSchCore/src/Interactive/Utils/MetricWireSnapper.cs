/*
 * After objects move on a sheet, pulls nearby wire ends onto the hot spots of the moved objects.
 * Execute collects hot spots from the moving object, or from the sheet's selection when none is
 * given, keeping only snappable kinds. It then builds their bounding box, inflated by the snap
 * distance, and snaps each wire that has more than one vertex and whose bounding rectangle touches
 * that box. Once one end of a wire snaps to a moved hot spot, its other end is tried against every
 * snappable hot spot on the sheet. Every visited wire is bracketed by begin and end messages to an
 * optional robot manager.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;
using Melnotro.Sch.DataModel.Utils;
using Basic;
using rt_basic;
using RT_SchDataModel;
using System;
using System.Collections.Generic;


using SCHInterfaces;

namespace Melnotro.Sch.Core.Interactive.Utils
{
    public class MetricWireSnapper
    {
        /// <summary>
        /// Serves both as the tolerance passed to LocationsEqual and as the amount by which the
        /// moving box is inflated.
        /// </summary>
        private const int c_SnapDistance = 20000;
        /// <summary>
        /// Message codes sent to the robot manager before and after each wire is snapped.
        /// </summary>
        private const ushort BeginModifyMessage = 2;
        private const ushort EndModifyMessage = 3;

        /// <summary>
        /// Static, so it is built on the first Execute of any instance and shared by all later
        /// ones.
        /// </summary>
        static HashSet<Rt_Schematic.TObjectId> snappableObjects;
        private readonly ISheet sheet;
        private readonly IGraphicalObject movingObject;
        private TCoordRect movingBBox;
        /// <summary>
        /// Neither hot spot array is cleared after Execute, so calling Execute again on the same
        /// instance adds the moving hot spots a second time.
        /// </summary>
        private HotSpotArray movingHotSpots;
        private HotSpotArray allHotSpots;
        
        public MetricWireSnapper(ISheet sheet, IGraphicalObject movingObject)
        {
            this.sheet = sheet;
            this.movingObject = movingObject;
        }

        public void Execute()
        {
            if (snappableObjects == null)
            {
                snappableObjects = IteratorHelper.ObjectsExcept(
                RtSchematicExt.ConnectiveObjectsSet,
                RtSchematicExt.WireObjectsSet);
            }

            CollectMovingHotSpots();

            // No snappable moving object means no wire is touched.
            if (movingHotSpots == null)
            {
                return;
            }

            var robotManager = IoCProvider.ResolveOptional<IRobotManager>();

            robotManager?.BeginUpdate();
            // The finally block makes EndUpdate run even if snapping a wire throws.
            try
            {
                foreach (var wire in SchIterator.GetObjects<IPolygon>(sheet, default(TLookupDepth), RtSchematicExt.WireObjectsSet))
                {
                    // Wires with one vertex or fewer are skipped, because TrySnap reads vertex 2
                    // or vertex count-1.
                    if (!DataModel.EngineObjects.Utils.GeometryUtils.RectTouchRect(wire.GetState_OwnBoundingRectangle(), movingBBox) ||
                        wire.GetState_VerticesCount() <= 1)
                    {
                        continue;
                    }
                    robotManager?.SendMessage(wire, Rt_Schematic.Consts.c_BroadCast, BeginModifyMessage, Rt_Schematic.Consts.c_NoEventData);
                    SnapPolygon(wire);
                    robotManager?.SendMessage(wire, Rt_Schematic.Consts.c_BroadCast, EndModifyMessage, Rt_Schematic.Consts.c_NoEventData);
                }
            }
            finally
            {
                robotManager?.EndUpdate();
            }
        }

        /// <summary>
        /// Tries one end segment: vertices 1 and 2 at the begin, or count and count-1 at the end.
        /// The first hot spot in array order that equals the endpoint exactly returns true with no
        /// change; the first one within tolerance moves that end and returns true.
        /// </summary>
        private bool TrySnap(IPolygon polygon, IHotSpotArray hotSpotArray, bool snapAtBegin)
        {
            int _from = snapAtBegin ? 1 : polygon.GetState_VerticesCount();
            int _to = snapAtBegin ? 2 : polygon.GetState_VerticesCount() - 1;
            TLocation segmentFrom = polygon.GetState_Vertex(_from);
            TLocation segmentTo = polygon.GetState_Vertex(_to);
            // isHorizontal means the two vertices share X, and isVertical means they share Y; a
            // zero-length end segment takes the isHorizontal branch.
            bool isHorizontal = segmentFrom.X == segmentTo.X;
            bool isVertical = segmentFrom.Y == segmentTo.Y;
            int count = hotSpotArray.GetState_Count();
            for (int i = 1; i <= count; i++)
            {
                TLocation hotSpot = hotSpotArray.GetState_HotSpot(i);
                if (hotSpot.X == segmentFrom.X && hotSpot.Y == segmentFrom.Y)
                {
                    return true;
                }
                if (Melnotro.Sch.DataModel.EngineObjects.Utils.GeometryUtils.LocationsEqual(hotSpot, segmentFrom, c_SnapDistance))
                {
                    int addIndex = _from;
                    // To keep the segment's axis, only the shared-axis coordinate of the end
                    // moves, and a new vertex at the hot spot is added if needed. For example,
                    // begin segment (0,0)-(0,100) and hot spot (5000,-3000) give
                    // (5000,-3000),(0,-3000),(0,100).
                    if (isHorizontal)
                    {
                        segmentFrom.Y = hotSpot.Y;
                        if (segmentFrom.X != hotSpot.X)
                        {
                            AddSegment(polygon, hotSpot, ref addIndex);
                        }
                    }
                    else if (isVertical)
                    {
                        segmentFrom.X = hotSpot.X;
                        if (segmentFrom.Y != hotSpot.Y)
                        {
                            AddSegment(polygon, hotSpot, ref addIndex);
                        }
                    }
                    else
                    {
                        segmentFrom = hotSpot;
                    }
                    polygon.SetState_Vertex(addIndex, segmentFrom);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// At the begin, a vertex is inserted at index 1 and addIndex moves to 2, so the caller
        /// still updates the old end at its shifted index. At the end, the count grows and the hot
        /// spot is appended, so the old last vertex keeps its index.
        /// </summary>
        private void AddSegment(IPolygon polygon, TLocation v, ref int addIndex)
        {
            if (addIndex == 1)
            {
                polygon.InsertVertex(1);
                polygon.SetState_Vertex(1, v);
                addIndex++;
            }
            else
            {
                var lastIndex = polygon.GetState_VerticesCount() + 1;
                polygon.SetState_VerticesCount(lastIndex);
                polygon.SetState_Vertex(lastIndex, v);
            }
        }

        /// <summary>
        /// Only one end snaps to the moved hot spots, tried at the begin first. The other end is
        /// then tried against all snappable hot spots on the sheet, and that result is ignored.
        /// </summary>
        private void SnapPolygon(IPolygon polygon)
        {
            if (TrySnap(polygon, movingHotSpots, true))
            {
                CollectAllHotSpots();
                TrySnap(polygon, allHotSpots, false);
            }
            else if (TrySnap(polygon, movingHotSpots, false))
            {
                CollectAllHotSpots();
                TrySnap(polygon, allHotSpots, true);
            }
        }

        private void ProcessMoving(IGraphicalObject g)
        {
            if (snappableObjects.Contains(g.GetState_ObjectId()))
            {
                if (movingHotSpots == null)
                {
                    movingHotSpots = new HotSpotArray();
                }
                movingHotSpots.AddObjectHotSpots(g);
            }
        }

        private void CollectMovingHotSpots()
        {
            if (movingObject == null)
            {
                var selectedObjects = sheet.GetState_SelectedObjects();
                // With no moving object given, every selected object is checked.
                foreach (var g in selectedObjects.Count().GetObjects(selectedObjects.At))
                {
                    ProcessMoving(g);
                }
            }
            else
            {
                ProcessMoving(movingObject);
            }

            if (movingHotSpots == null)
            {
                return;
            }
            var hotSpotsCount = movingHotSpots.GetState_Count();
            if (hotSpotsCount == 0)
            {
                return;
            }
            // Starts from DefaultMaxMinRect and widens it over every moving hot spot; Top takes
            // the largest Y and Bottom the smallest. For example, hot spots (0,0) and (100,50)
            // give Left 0, Right 100, Bottom 0 and Top 50, before c_SnapDistance is added on both
            // axes.
            movingBBox = RtSchematicExt.DefaultMaxMinRect;

            for (int i = 1; i <= hotSpotsCount; i++)
            {
                TLocation p = movingHotSpots.GetState_HotSpot(i);
                movingBBox.Left = Math.Min(p.X, movingBBox.Left);
                movingBBox.Right = Math.Max(p.X, movingBBox.Right);
                movingBBox.Bottom = Math.Min(p.Y, movingBBox.Bottom);
                movingBBox.Top = Math.Max(p.Y, movingBBox.Top);
            }
            movingBBox = DataModel.EngineObjects.Utils.GeometryUtils.InflateRect(movingBBox, c_SnapDistance, c_SnapDistance);
        }

        private void CollectAllHotSpots()
        {
            // Built on the first call and then reused for every later wire, so wires snapped
            // earlier in the same Execute do not refresh it.
            if (allHotSpots != null)
            {
                return;
            }
            allHotSpots = new HotSpotArray();
            foreach (var connectiveObject in SchIterator.GetObjects<IGraphicalObject>(sheet, default(TLookupDepth), snappableObjects))
            {
                allHotSpots.AddObjectHotSpots(connectiveObject);
            }
        }
    }

}
