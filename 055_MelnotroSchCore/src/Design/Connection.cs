/*
 * Keeps a wire path as an ordered list of junctions, plus lists of ids for the directive objects,
 * blankets and net labels attached to it. Pins attach to junctions: ConnectPin reuses a free
 * junction, inserts one beside an occupied one, or splits a segment with an AutoJunction, and
 * DisconnectPin/DisconnectPins remove those AutoJunctions again. Segments are built from
 * consecutive junctions that are not AutoJunctions, so pin taps never change the drawn geometry.
 * Move, rotate, mirror and grid alignment are applied junction by junction, and subclasses supply
 * the connection type and may override path editing and pin handling.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Data.Project;
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using Melnotro.Sch.Layer2Base.Utils;
using NLog;
using rt_basic;
using SCHInterfaces;
using Enumerable = System.Linq.Enumerable;

namespace Melnotro.Sch.Core.Design
{
    // A path is a series of lines connected together from a starting point, going
    // through any number of intersection points to an ending point.
    public abstract class Connection : SchematicObject
    {
        /// <summary>
        /// Used for Fatal entries when GetPath cannot match an endpoint.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public abstract ConnectionType GetConnectionType();

        /// <summary>
        /// Hides the base property with a cast, so it is null when the base data does not implement
        /// ISchDataWire.
        /// </summary>
        public ISchDataWire SchData => base.SchData as ISchDataWire;

        /// <summary>
        /// Set only by SetSchData and the copy constructor.
        /// </summary>
        public Rt_Schematic.TSize LineWidth { get; private set; }

        public override Point Location
        {
            get
            {
                // The path start stands for the object's location; an empty path yields
                // Point.Empty.
                return junctions.Count <= 0
                    ? Point.Empty
                    : junctions[0].Location;
            }
        }

        /// <summary>
        /// Index 0 is the path start and the last element its end; not readonly because SetPath
        /// replaces the whole list.
        /// </summary>
        private List<Junction> junctions = new List<Junction>();

        /// <summary>
        /// These three id lists never hold duplicates when filled through the Connect* methods;
        /// Disconnect*s hands the current list to the caller and starts a new one.
        /// </summary>
        private List<Layer2Id> directiveObjectsIds = new List<Layer2Id>();
        private List<Layer2Id> blanketsIds = new List<Layer2Id>();
        private List<Layer2Id> netLabelsIds = new List<Layer2Id>();

        protected Connection(Layer2Id id) : base(id)
        {
        }

        /// <summary>
        /// Junctions are cloned with this object as owner, and the id lists are copied into this
        /// object's own lists, so later edits to either connection do not touch the other's lists.
        /// </summary>
        protected Connection(Connection connection) : base(connection)
        {
            foreach (Junction c in connection.junctions)
            {
                junctions.Add(c.Clone(this));
            }

            directiveObjectsIds.AddRange(connection.directiveObjectsIds);
            blanketsIds.AddRange(connection.blanketsIds);
            netLabelsIds.AddRange(connection.netLabelsIds);

            LineWidth = connection.LineWidth;
        }

        public override void SetSchData(ISchDataGraphicalObject schData)
        {
            base.SetSchData(schData);
            // When the data is not a wire, SchData reads null and LineWidth keeps its previous
            // value.
            if (SchData != null)
            {
                LineWidth = ((ISchDataPolygon)SchData).GetLineWidth();
            }
        }

        /// <summary>
        /// Only exact matches against the two endpoints count. For junctions A, B, C, a location
        /// equal to C gives C, B, A as a new list, while a location equal to A returns the live
        /// list itself. Any other location logs a Fatal entry and gives an empty list.
        /// </summary>
        public IReadOnlyList<Junction> GetPath(Point location)
        {
            if (junctions[0].Location == location)
            {
                return junctions;
            }

            if (junctions.Last().Location == location)
            {
                return GetJunctionsReverse().ToList();
            }

            Logger.Fatal($"Path starting in {location} not found in connection {string.Join(", ", junctions.Select(j => j.Location))}");
            return new List<Junction>();
        }

        private IEnumerable<Junction> GetJunctionsReverse()
        {
            for (int i = junctions.Count - 1; i >= 0; i--)
            {
                yield return junctions[i];
            }
        }

        /// <summary>
        /// Returns the live list behind a read-only interface, so later edits to the connection
        /// show through.
        /// </summary>
        public IReadOnlyList<Junction> GetPath()
        {
            return junctions;
        }

        public Junction GetJunction(Layer2Id id)
        {
            foreach (Junction c in junctions)
            {
                if (c.Id == id)
                {
                    return c;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches the first junction within proximityDelta, whether or not it already has a pin.
        /// </summary>
        public Junction GetJunction(Point location, int proximityDelta = 0)
        {
            return FindJunction(location, false, proximityDelta);
        }

        /// <summary>
        /// The loop starts at 1, so the first junction, or an unknown id, gives null.
        /// </summary>
        public Junction GetJunctionPreviousTo(Layer2Id id)
        {
            for (int i = 1; i < junctions.Count; i++)
            {
                if (junctions[i].Id == id)
                {
                    return junctions[i - 1];
                }
            }

            return null;
        }

        /// <summary>
        /// The loop stops before the last junction, so the path end, or an unknown id, gives null.
        /// </summary>
        public Junction GetJunctionNextTo(Layer2Id id)
        {
            for (int i = 0; i < junctions.Count - 1; i++)
            {
                if (junctions[i].Id == id)
                {
                    return junctions[i + 1];
                }
            }

            return null;
        }

        public IReadOnlyList<Junction> GetJunctions()
        {
            return junctions;
        }

        /// <summary>
        /// Pairs each non-auto junction with the previous non-auto one. For (0,0), Auto(5,0),
        /// (10,0) this yields the single segment (0,0)-(10,0). With onlyNonEmpty, pairs at the same
        /// location are skipped.
        /// </summary>
        public virtual IEnumerable<Segment> GetSegments(bool onlyNonEmpty = false)
        {
            Junction junction1 = null;
            foreach (Junction point1 in junctions.Where(j => !(j is AutoJunction)))
            {
                if (junction1 != null)
                {
                    if (!onlyNonEmpty || junction1.Location != point1.Location)
                    {
                        yield return new Segment(junction1, point1);
                    }
                }

                junction1 = point1;
            }
        }

        public IReadOnlyList<Layer2Id> GetDirectiveObjectsIds()
        {
            return directiveObjectsIds;
        }

        public IReadOnlyList<Layer2Id> GetBlanketsIds()
        {
            return blanketsIds;
        }

        public IReadOnlyList<Layer2Id> GetNetLabelsIds()
        {
            return netLabelsIds;
        }

        /// <summary>
        /// An idx of -1 appends; any other value inserts before the junction currently at idx.
        /// </summary>
        protected Junction CreateJunction(Point point, int idx = -1)
        {
            Junction junction = new Junction(Layer2Id.Create(), point, this);
            InsertJunction(junction, idx);

            return junction;
        }

        /// <summary>
        /// Only ConnectPin creates these; they are removed again when their pin is disconnected.
        /// </summary>
        private Junction CreateAutoJunction(Point point, int idx)
        {
            AutoJunction autoJunction = new AutoJunction(Layer2Id.Create(), point, this);
            InsertJunction(autoJunction, idx);

            return autoJunction;
        }

        private void InsertJunction(Junction junction, int idx)
        {
            if (idx == -1)
            {
                junctions.Add(junction);
            }
            else
            {
                junctions.Insert(idx, junction);
            }
        }

        /// <summary>
        /// Returns the first index within proximityDelta of point, or -1. With notConnectedOnly,
        /// junctions that already hold a pin are passed over.
        /// </summary>
        private int FindJunctionIdx(Point point, bool notConnectedOnly, int proximityDelta = 0)
        {
            for (int i = 0; i < junctions.Count; i++)
            {
                if ((!notConnectedOnly || !junctions[i].HasPin()) && point.AreConnected(junctions[i].Location, proximityDelta))
                {
                    return i;
                }
            }

            return -1;
        }

        private int FindJunctionLastIdx(Point point, int proximityDelta = 0)
        {
            for (int i = 0; i < junctions.Count; i++)
            {
                if (point.AreConnected(junctions[i].Location, proximityDelta))
                {
                    // Find the last occurrency of a junction at the same location, usually a manual junction after an automatic one

                    for (; i + 1 < junctions.Count && junctions[i].Location.AreConnected(junctions[i + 1].Location, proximityDelta); i++) { }

                    // The inner loop compares each junction with its successor, not with point, so
                    // for (0,0), (0,0), (5,0) and point (0,0) with delta 0 the result is 1.
                    return i;
                }
            }

            return -1;
        }

        private Junction FindJunction(Point point, bool notConnectedOnly, int proximityDelta = 0)
        {
            int idx = FindJunctionIdx(point, notConnectedOnly, proximityDelta);
            return idx != -1 ? junctions[idx] : null;
        }

        private void RemoveJunction(int idx)
        {
            junctions.RemoveAt(idx);
        }

        /// <summary>
        /// Removes only the first junction with this id and does nothing when none matches; any pin
        /// on it is not disconnected here.
        /// </summary>
        public void RemoveJunction(Layer2Id junctionId)
        {
            for (int i = 0; i < junctions.Count; i++)
            {
                if (junctions[i].Id == junctionId)
                {
                    RemoveJunction(i);

                    return;
                }
            }
        }

        /// <summary>
        /// The new junctions get fresh ids and no pins, and are placed before the junction at idx.
        /// </summary>
        public virtual void InsertPath(int idx, IEnumerable<Point> points)
        {
            junctions.InsertRange(idx, points.Select(p => new Junction(Layer2Id.Create(), p, this)));
        }

        /// <summary>
        /// Replaces every junction, dropping pins held by the old ones; the directive, blanket and
        /// net label id lists are left as they are.
        /// </summary>
        public virtual void SetPath(IEnumerable<Point> points)
        {
            junctions = points.Select(p => new Junction(Layer2Id.Create(), p, this)).ToList();
        }

        /// <summary>
        /// segmentIdx indexes the junction list directly, so AutoJunctions count here, unlike in
        /// GetSegments.
        /// </summary>
        public virtual Junction SplitSegment(int segmentIdx, Point location)
        {
            Junction point1 = junctions[segmentIdx];
            Junction point2 = junctions[segmentIdx + 1];

            if (!MathematicalOperations.IsPointBetweenTwoOthers(location, point1.Location, point2.Location))
            {
                // A location that IsPointBetweenTwoOthers rejects is replaced by the point
                // CalculateNearestPointBeingPartOfLine computes from the two ends, and the new
                // junction goes between them at segmentIdx + 1.
                location = MathematicalOperations.CalculateNearestPointBeingPartOfLine(location, point1.Location, point2.Location);
            }

            return CreateJunction(location, segmentIdx + 1);
        }

        private int FindSegment(Segment segment)
        {
            // The given segment is not empty, look first at non empty ones

            int idx = FindJunctionIdx(segment.GetPoint1(), true, 0);
            if (idx > 0 && junctions[idx - 1].Location == segment.GetPoint2())
            {
                return idx - 1;
            }

            if (idx + 1 < junctions.Count && junctions[idx + 1].Location == segment.GetPoint2())
            {
                return idx;
            }

            idx = FindJunctionLastIdx(segment.GetPoint1());
            if (idx + 1 < junctions.Count && junctions[idx + 1].Location == segment.GetPoint2())
            {
                return idx;
            }

            Logger.Fatal($"Segment not found {segment.GetPoint1()}, {segment.GetPoint2()}");

            return -1;
        }

        /// <summary>
        /// Only junctions are removed; pins are not disconnected and the id lists stay.
        /// </summary>
        public void Clear()
        {
            junctions.Clear();
        }

        public virtual bool ConnectPin(Point point, Layer2Id pinId, int proximityDelta = 0)
        {
            // First choice: a junction near point that has no pin yet, which is reused.
            Junction junction = FindJunction(point, true, proximityDelta);
            if (junction == null)
            {
                // Every junction near point already has a pin, so a new junction of the same kind
                // is inserted before the first of them, at the same index.
                int idx = FindJunctionIdx(point, false, proximityDelta);
                if (idx == -1)
                {
                    // No junction is near point, so the point must lie on a segment; the
                    // AutoJunction goes in after index segmentIdx. If no segment matches, nothing
                    // changes and false is returned.
                    int segmentIdx = this.FindSegmentIdx(point, proximityDelta);
                    if (segmentIdx == -1)
                    {
                        return false;
                    }

                    junction = CreateAutoJunction(point, segmentIdx + 1);
                }
                else if (junctions[idx] is AutoJunction)
                {
                    junction = CreateAutoJunction(point, idx);
                }
                else
                {
                    junction = CreateJunction(point, idx);
                }
            }

            junction.ConnectPin(pinId);

            return true;
        }

        /// <summary>
        /// Only the first junction holding pinId is disconnected. An AutoJunction is removed with
        /// its pin so the segment it split joins again, while a regular junction stays in the path.
        /// </summary>
        public virtual bool DisconnectPin(Layer2Id pinId)
        {
            for (int i = 0; i < junctions.Count; i++)
            {
                Junction junction = junctions[i];
                if (junction.PinId == pinId)
                {
                    junction.Disconnect();
                    if (junction is AutoJunction)
                    {
                        RemoveJunction(i);
                    }

                    return true;
                }
            }

            return false;
        }

        public List<Layer2Id> DisconnectPins()
        {
            List<Layer2Id> pinIds = new List<Layer2Id>();
            // Walking backwards keeps RemoveAt from shifting junctions not yet visited, and the
            // returned ids come in end-to-start order.
            for (int i = junctions.Count - 1; i >= 0; i--)
            {
                Junction junction = junctions[i];

                Layer2Id pinId = junction.Disconnect();
                // Disconnect returns Layer2Id.Empty for a junction that held no pin, and that
                // value is not added.
                if (pinId != Layer2Id.Empty)
                {
                    pinIds.Add(pinId);
                }

                if (junction is AutoJunction)
                {
                    RemoveJunction(i);
                }
            }

            return pinIds;
        }

        /// <summary>
        /// Evaluated lazily; Layer2Id.Empty marks a junction without a pin.
        /// </summary>
        public IEnumerable<Layer2Id> GetConnectedPinsIds()
        {
            foreach (Junction junction in junctions)
            {
                if (junction.PinId != Layer2Id.Empty)
                {
                    yield return junction.PinId;
                }
            }
        }

        /// <summary>
        /// Ids that dataProvider does not resolve to a PinBase are skipped silently.
        /// </summary>
        public IEnumerable<PinBase> GetConnectedPins(System.Func<Layer2Id, CoreObject> dataProvider)
        {
            foreach (Layer2Id pinId in GetConnectedPinsIds())
            {
                if (dataProvider.Invoke(pinId) is PinBase pin)
                {
                    yield return pin;
                }
            }
        }

        /// <summary>
        /// Adding an id already present does nothing.
        /// </summary>
        public void ConnectDirectiveObject(Layer2Id directiveObjectId)
        {
            if (!directiveObjectsIds.Contains(directiveObjectId))
            {
                directiveObjectsIds.Add(directiveObjectId);
            }
        }

        /// <summary>
        /// Returns false when the id was not attached.
        /// </summary>
        public bool DisconnectDirectiveObject(Layer2Id directiveObjectId)
        {
            return directiveObjectsIds.Remove(directiveObjectId);
        }

        /// <summary>
        /// The caller receives the list itself and owns it; later connects go into the new list and
        /// do not change it.
        /// </summary>
        public List<Layer2Id> DisconnectDirectiveObjects()
        {
            List<Layer2Id> list = directiveObjectsIds;
            directiveObjectsIds = new List<Layer2Id>();

            return list;
        }

        /// <summary>
        /// A purely geometric test on the segments, independent of whether the id is stored in
        /// directiveObjectsIds.
        /// </summary>
        public bool IsDirectiveObjectPartOfConnection(DirectiveObject directiveObject, int proximityDelta = 0)
        {
            return GetSegments().Any(segment => segment.Contains(directiveObject.Location, proximityDelta));
        }

        public void ConnectBlanket(Layer2Id blanketId)
        {
            if (!blanketsIds.Contains(blanketId))
            {
                blanketsIds.Add(blanketId);
            }
        }

        public bool DisconnectBlanket(Layer2Id blanketId)
        {
            return blanketsIds.Remove(blanketId);
        }
        public List<Layer2Id> DisconnectBlankets()
        {
            List<Layer2Id> list = blanketsIds;
            blanketsIds = new List<Layer2Id>();

            return list;
        }

        public void ConnectNetLabel(Layer2Id netLabelId)
        {
            if (!netLabelsIds.Contains(netLabelId))
            {
                netLabelsIds.Add(netLabelId);
            }
        }

        public bool DisconnectNetLabel(Layer2Id netLabelId)
        {
            return netLabelsIds.Remove(netLabelId);
        }

        public List<Layer2Id> DisconnectNetLabels()
        {
            List<Layer2Id> list = netLabelsIds;
            netLabelsIds = new List<Layer2Id>();

            return list;
        }

        /// <summary>
        /// Like IsDirectiveObjectPartOfConnection, this checks geometry only and ignores
        /// netLabelsIds.
        /// </summary>
        public bool IsNetLabelPartOfConnection(NetLabel netLabel, int proximityDelta = 0)
        {
            return GetSegments().Any(segment => segment.Contains(netLabel.Location, proximityDelta));
        }

        /// <summary>
        /// Also true when there are fewer than two non-auto junctions, since All over no segments
        /// is true.
        /// </summary>
        public virtual bool IsEmpty()
        {
            return GetSegments().All(s => s.IsEmpty()) ;
        }

        public override void AlignToGrid(int gridSize)
        {
            // Zero throws as well as negative sizes.
            if (gridSize <= 0)
            {
                throw new System.ArgumentException("Negative grid size");
            }

            // One hot-spot array is reset and reused for each junction, so every junction is
            // snapped on its own and moved by its own offset.
            IHotSpotArray hotSpots = HotSpotArrayFactory.Instance.CreateHotSpotArray();
            foreach (Junction junction in junctions)
            {
                hotSpots.Reset();
                hotSpots.AddSingleLocation(junction.Location.ToLocation());

                TLocation tLocation = HotSpotUtils.GetOffset_ForBestGrid(hotSpots, false, 0, true, gridSize);
                junction.MoveBy(tLocation.X, tLocation.Y);
            }
        }

        /// <summary>
        /// Every junction moves, AutoJunctions included; attached labels and objects are only
        /// referenced by id and are not moved here.
        /// </summary>
        public override void MoveBy(int dx, int dy)
        {
            junctions.ForEach(junction =>
            {
                junction.MoveBy(dx, dy);
            });
        }

        public override void Rotate(Point centerPoint, Rt_Schematic.TRotationBy90 rotation)
        {
            junctions.ForEach(junction =>
            {
                junction.Rotate(centerPoint, rotation);
            });
        }

        public override void Mirror(Point axis)
        {
            junctions.ForEach(junction =>
            {
                junction.Mirror(axis);
            });
        }

        public bool Optimize()
        {
            bool removed = false;
            // Runs from the end so removing index i or i - 1 never skips a pair still to be
            // checked. Only exact location equality counts. For A(0,0, pinned), B(0,0), C(0,0):
            // i=2 removes C, i=1 removes B, leaving A. Two pinned duplicates are both kept.
            for (int i = junctions.Count - 1; i > 0; i--)
            {
                if (junctions[i].Location == junctions[i - 1].Location)
                {
                    // Remove duplicates, preserving connected ones

                    if (!junctions[i].HasPin())
                    {
                        RemoveJunction(i);
                        removed = true;
                    }
                    else if (!junctions[i - 1].HasPin())
                    {
                        RemoveJunction(i - 1);
                        removed = true;
                    }
                }
            }

            return removed;
        }

        public void OptimizeConnectionAtPoint(Point point)
        {
        }
    }
}
