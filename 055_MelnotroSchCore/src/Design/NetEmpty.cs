/*
 * Models a net that holds only junctions and never segments. Every path edit throws, and
 * GetSegments is always empty. Connecting a pin adds a junction at the given point, and
 * disconnecting removes that pin's junction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Design
{
    public class NetEmpty : Net, IConnectionEmpty
    {
        public NetEmpty(Layer2Id id, Point location)
            : base(id)
        {
            // Starts with one junction, which GetLocation reads back.
            CreateJunction(location);
        }

        public NetEmpty(NetEmpty netEmpty)
            : base(netEmpty)
        {
        }

        public override IEnumerable<Segment> GetSegments(bool onlyNonEmpty = false)
        {
            return Enumerable.Empty<Segment>();
        }

        public override void InsertPath(int idx, IEnumerable<Point> points)
        {
            throw new InvalidOperationException("NetEmpty can't have any segments.");
        }

        public override void SetPath(IEnumerable<Point> points)
        {
            throw new InvalidOperationException("NetEmpty can't have any segments.");
        }

        public override Junction SplitSegment(int segmentIdx, Point location)
        {
            throw new InvalidOperationException("NetEmpty can't have any segments.");
        }

        /// <summary>
        /// proximityDelta is ignored: with no segments there is nothing to snap to, so the pin
        /// always gets a fresh junction at point and the result is always true.
        /// </summary>
        public override bool ConnectPin(Point point, Layer2Id pinId, int proximityDelta = 0)
        {
            CreateJunction(point).ConnectPin(pinId);
            return true;
        }

        public override bool DisconnectPin(Layer2Id pinId)
        {
            foreach (var junction in GetJunctions())
            {
                // Only the first junction holding the pin is removed. The method returns at once,
                // so the junction list is not walked after it changes.
                if (junction.PinId == pinId)
                {
                    RemoveJunction(junction.Id);
                    return true;
                }
            }

            return false;
        }

        public override bool IsEmpty()
        {
            return true;
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }

        public Point GetLocation()
        {
            return GetJunctions()[0].Location;
        }
    }
}
